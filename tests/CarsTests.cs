/*
 * Runs cars through a headless BigWorld match using the World, HostFrames and PhotonServer
 * helpers. Each test finds the cars spawned at the create points and lands the local human beside
 * one. It then presses the get-on and get-off buttons, or drives with touches on the car stick, or
 * delivers RPCs as if another player or the master sent them. Finally it checks seats, parents,
 * buttons, labels, view ownership and the RPCs the local client sent. The local client acts as
 * master unless a test hands that role to another player, so its own seat requests are answered at
 * once. The helpers share the frame clock: NextTo tops it up to the match's 2 s mark, and OnCar
 * and GetOff each run one frame so the press takes effect.
 */
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

/// <summary>Issue 7: cars made at the create points, getting on and off, driving, damage, plants and water.</summary>
public class CarsTests
{
	/// <summary>
	/// Looked up again on each use, so it always reads the current scene object named
	/// GameButtonCenter.
	/// </summary>
	static GameItemButtonCenter Buttons { get { return World.Find<GameItemButtonCenter> ("GameButtonCenter"); } }

	/// <summary>
	/// Control mode is judged by which joystick object exists; the tests expect Driving and Walking
	/// to flip together on getting on and off.
	/// </summary>
	static bool Driving { get { return World.Find<Joystick> ("CarJoystick") != null; } }

	static bool Walking { get { return World.Find<Joystick> ("HumanJoystick") != null; } }

	/// <summary>The cars of that number the match made, in view id order (the create points' view ids start at 500).</summary>
	static Car[] Cars (int number)
	{
		// View ids 500 to 515 are probed; ids with no view give null and are dropped, and every
		// remaining view is expected to carry a Car. Number 2 keeps only clones named
		// "Car2(Clone)", still in view id order.
		return Enumerable.Range (500, 16).Select (PhotonView.Find).Where (v => v != null).Select (v => v.GetComponent<Car> ()).Where (c => c.name == "Car" + number + "(Clone)").ToArray ();
	}

	static Car FirstCar (int number)
	{
		// Indexing the empty array throws if the match made no car of that number.
		return Cars (number) [0];
	}

	static GameObject Label (Car car)
	{
		// Inactive children are included so the label is found even while hidden; First throws if
		// no child is named "Label".
		return car.GetComponentsInChildren<UILabel> (true).First (l => l.name == "Label").gameObject;
	}

	/// <summary>Lands beside the car after the match's first 2 s (the get-on button waits that long after a get-off, or the start).</summary>
	static Human NextTo (Car car)
	{
		Human me = World.Me ();
		World.Land (me, car.transform.position + new Vector3 (0f, 0f, 4f));
		// With 0.5 s already gone this runs 1.5 s, so the human stands 4 units on the +z side of
		// the car once the match clock reaches 2 s.
		HostFrames.RunSeconds (2f - Time.time);
		return me;
	}

	static Human OnCar (Car car)
	{
		Human me = NextTo (car);
		Buttons.GetOnCar ();
		// The button press is acted on in the frame that follows.
		HostFrames.RunFrame ();
		return me;
	}

	static void GetOff ()
	{
		Buttons.GetOffCar ();
		HostFrames.RunFrame ();
	}

	/// <summary>Another player's human that the master seats in the car.</summary>
	static Human Rider (int playerID, Car car)
	{
		Human h = World.Other (playerID, "T" + playerID, car.transform.position + new Vector3 (6f, 0f, 0f));
		// The request carries the rider's player id and its human's view id; as master, the local
		// client seats the rider in the next free seat straight away.
		PhotonServer.DeliverRPC (car.photonView, "GetOnCar_RequestToMasterClient", playerID, h.photonView.viewID);
		return h;
	}

	/// <summary>A finger on the car stick pushed to the right (screen +x is world +x), for one frame.</summary>
	static void Stick (TouchPhase phase)
	{
		Input.touchList.Clear ();
		// The list is cleared first, so this frame sees only finger 1; Began, Moved and Ended must
		// each come in a frame of their own.
		Input.touchList.Add (new Touch { fingerId = 1, position = new Vector2 (300f, 198f), phase = phase });
		HostFrames.RunFrame ();
	}

	static void Drive (float seconds)
	{
		Stick (TouchPhase.Began);
		Stick (TouchPhase.Moved);
		// Stick leaves the Moved touch in the list, so the finger stays held for these seconds;
		// Ended and the clear that follows release it for later frames.
		HostFrames.RunSeconds (seconds);
		Stick (TouchPhase.Ended);
		Input.touchList.Clear ();
	}

	static Vector3 Flat (Vector3 v)
	{
		// Height is dropped so get-off positions compare on the ground plane only.
		return new Vector3 (v.x, 0f, v.z);
	}

	[Fact]
	public void MatchStartMakesCarsAtTheCreatePointsWithTheirViewIdsLoggedInToSycManager ()
	{
		World.BigWorld ();
		RandomCarsCreatePoint[] points = World.Find<CreateManager> ("CreateManager").GetComponentsInChildren<RandomCarsCreatePoint> ();
		Car[] cars = Object.FindObjectsOfType<Car> ();
		Assert.Contains (cars, c => c.name == "Car2(Clone)");
		Assert.Contains (cars, c => c.name == "Car18(Clone)");
		foreach (Car car in cars) {
			int viewID = car.photonView.viewID;
			// The create point at index i gives view id 500 + i, so a car's view id tells which
			// point made it.
			Assert.Equal (points [viewID - 500].transform.position, car.transform.position);
			Assert.Equal (car.photonView, PhotonView.Find (viewID));
			Assert.Equal (viewID, car.GetComponentInChildren<SycObj> ().viewID);
			Assert.Equal (viewID, car.id);
			// 0 means seat 0 is the first free seat; -1 (see the full-car test) means there is
			// none.
			Assert.Equal (0, car.HasEnptySeat ());
		}
		World.NoErrors ();
	}

	[Fact]
	public void StandingNextToACarShowsItsLabelAndTheGetOnButtonAndWalkingOffHidesThem ()
	{
		World.BigWorld ();
		Car car = FirstCar (2);
		Human me = NextTo (car);
		GameObject label = Label (car);
		Assert.True (label.activeSelf);
		// The label sits 3 units above the car.
		Assert.Equal (car.transform.position + new Vector3 (0f, 3f, 0f), label.transform.position);
		Assert.True (Buttons.getOnCarButton.activeSelf);
		Assert.False (Buttons.carWasFullButton.activeSelf);
		me.transform.position += new Vector3 (0f, 0f, 10f);
		// Two frames let the car see that the human is 10 units away.
		HostFrames.RunFrames (2);
		Assert.False (label.activeSelf);
		Assert.False (Buttons.getOnCarButton.activeSelf);
		World.NoErrors ();
	}

	[Fact]
	public void AFullCarShowsTheCarFullButtonUntilASeatIsFreedThenTheGetOnButton_AndAgainWhenItFillsUp ()
	{
		World.BigWorld ();
		Car car = FirstCar (2);
		Rider (2, car);
		Human last = Rider (3, car);
		// Two riders leave no free seat, so Car2 has two seats (0 and 1).
		Assert.Equal (-1, car.HasEnptySeat ());
		NextTo (car);
		Assert.True (Buttons.carWasFullButton.activeSelf);
		Assert.False (Buttons.getOnCarButton.activeSelf);
		// Player 3 asks to leave seat 1; the freed seat brings the get-on button back in the next
		// frame.
		PhotonServer.DeliverRPC (car.photonView, "GetOffCar_RequestToMasterClient", 3, 1, last.photonView.viewID);
		HostFrames.RunFrame ();
		Assert.Null (last.nowCar);
		Assert.True (Buttons.getOnCarButton.activeSelf);
		Assert.False (Buttons.carWasFullButton.activeSelf);
		PhotonServer.DeliverRPC (car.photonView, "GetOnCar_RequestToMasterClient", 3, last.photonView.viewID);
		HostFrames.RunFrame ();
		Assert.True (Buttons.carWasFullButton.activeSelf);
		Assert.False (Buttons.getOnCarButton.activeSelf);
		World.NoErrors ();
	}

	[Fact]
	public void TheGetOnButtonSeatsTheDriverWhoTakesTheCarAndDrivesItWithTheCarStick ()
	{
		World.BigWorld ();
		Car car = FirstCar (2);
		Human me = OnCar (car);
		Assert.Equal (car, me.nowCar);
		Assert.Equal (car.GetCarSeatAndTurret (0).seat, me.transform.parent);
		Assert.False (me.bodys.activeSelf);
		Assert.False (Label (car).activeSelf);
		// Taking the driver's seat moves the car's view to the local player, which then drives it.
		Assert.Equal (PhotonNetwork.player, car.photonView.owner);
		Assert.True (Driving);
		Assert.False (Walking);
		Assert.False (Buttons.gameItemButtons [0].gameObject.activeInHierarchy);
		Assert.True (Buttons.getOffCarButton.activeSelf);
		// The GetOnCar broadcast carries seat 0 and the car's view id.
		Assert.Contains (PhotonServer.sentRPCs, r => r.method == "GetOnCar" && (int)r.args [0] == 0 && (int)r.args [1] == car.photonView.viewID);
		Vector3 start = car.transform.position;
		Drive (1f);
		// One second on the stick moves the car about 20 units along +x, with z unchanged to two
		// decimals.
		Assert.InRange (car.transform.position.x - start.x, 18f, 22f);
		Assert.Equal (start.z, car.transform.position.z, 2);
		// The driver stays at the seat's position as the car moves.
		Assert.Equal (car.GetCarSeatAndTurret (0).seat.position, me.transform.position);
		World.NoErrors ();
	}

	[Fact]
	public void APassengerTakesTheNextSeatKeepsTheItemButtonsAndShootsFromItsTurret ()
	{
		World.BigWorld ();
		Car car = FirstCar (2);
		// Player 2 takes seat 0, so the local human gets seat 1, which has a turret.
		Rider (2, car);
		Human me = OnCar (car);
		Transform turret = car.GetCarSeatAndTurret (1).turret;
		Assert.Equal (car.GetCarSeatAndTurret (1).seat, me.transform.parent);
		Assert.Equal (turret, me.humanFireControlSystem.turret);
		Assert.True (Buttons.gameItemButtons [0].gameObject.activeInHierarchy);
		Assert.False (Driving);
		Buttons.PressButton (0);
		Buttons.ReleaseButton (0);
		HostFrames.RunFrame ();
		// The fired weapon is parented to the turret, and the shot RPC's direction is the turret's
		// forward.
		Assert.Equal (turret, me.backpack.gameBackpackItemInfos_Weapon [0].weapon.transform.parent);
		Assert.Contains (PhotonServer.sentRPCs, r => r.method == "RPCOpenFire" && (Vector3)r.args [1] == turret.forward);
		World.NoErrors ();
	}

	[Fact]
	public void GettingOffStopsTheCarPutsTheHumanAtItsSeatsGetOffPointAndTheGetOnButtonWaitsTwoSeconds ()
	{
		World.BigWorld ();
		Car car = FirstCar (2);
		Human me = OnCar (car);
		Stick (TouchPhase.Began);
		Stick (TouchPhase.Moved);
		// The stick is still held when getting off; the car must stop anyway, as the check 1.5 s
		// later shows.
		GetOff ();
		Vector3 stopped = car.transform.position;
		Assert.Null (me.nowCar);
		Assert.Null (me.transform.parent);
		Assert.Equal (Flat (car.GetCarSeatAndTurret (0).getOffPoint.position), Flat (me.transform.position));
		Assert.True (me.bodys.activeSelf);
		Assert.True (Walking);
		Assert.False (Driving);
		Assert.False (Buttons.getOffCarButton.activeSelf);
		Assert.Equal (0, car.HasEnptySeat ());
		HostFrames.RunSeconds (1.5f);
		Assert.Equal (stopped, car.transform.position);
		// At 1.5 s the get-on button is still held back; by 2.1 s (after the next wait) it is
		// shown.
		Assert.False (Buttons.getOnCarButton.activeSelf);
		Input.touchList.Clear ();
		HostFrames.RunSeconds (0.6f);
		Assert.True (Buttons.getOnCarButton.activeSelf);
		World.NoErrors ();
	}

	[Fact]
	public void WhenSomeoneStandsOnTheSeatsGetOffPointTheHumanGetsOffAtTheNextFreeOne ()
	{
		World.BigWorld ();
		Car car = FirstCar (2);
		Human me = OnCar (car);
		// Another player standing on seat 0's get-off point makes the human leave by seat 1's
		// point.
		World.Other (2, "T2", car.GetCarSeatAndTurret (0).getOffPoint.position);
		GetOff ();
		Assert.Equal (Flat (car.GetCarSeatAndTurret (1).getOffPoint.position), Flat (me.transform.position));
		World.NoErrors ();
	}

	[Fact]
	public void OffTheMasterTheSeatComesFromTheMasterAndAnUnansweredGetOffBringsTheButtonBackAfterTenSeconds ()
	{
		World.BigWorld ();
		Car car = FirstCar (2);
		Human me = NextTo (car);
		PhotonServer.AddRemotePlayer (2);
		// With player 2 as master, the local client may only ask; the seat comes from the master's
		// GetOnCar answer.
		PhotonServer.SetMaster (2);
		Buttons.GetOnCar ();
		HostFrames.RunFrame ();
		Assert.Contains (PhotonServer.sentRPCs, r => r.method == "GetOnCar_RequestToMasterClient" && (int)r.args [0] == me.photonView.viewID);
		Assert.Null (me.nowCar);
		// The master's answer: player 2 seats this human in seat 0 of the car.
		PhotonServer.DeliverRPC (me.photonView, "GetOnCar", 2, 0, car.photonView.viewID);
		GetOff ();
		Assert.Contains (PhotonServer.sentRPCs, r => r.method == "GetOffCar_RequestToMasterClient");
		Assert.False (Buttons.getOffCarButton.activeSelf);
		// The get-off request gets no answer; the button comes back between 9.9 and 10.1 s later,
		// and the human is still in the car.
		HostFrames.RunSeconds (9.9f);
		Assert.False (Buttons.getOffCarButton.activeSelf);
		HostFrames.RunSeconds (0.2f);
		Assert.True (Buttons.getOffCarButton.activeSelf);
		Assert.Equal (car, me.nowCar);
		World.NoErrors ();
	}

	/// <summary>
	/// From the rows, a 40 damage bullet leaves 460, and 100% crit leaves 440 (60 damage, ×1.5); a
	/// rocket with no crit also leaves 460.
	/// </summary>
	[Theory]
	[InlineData (false, 0, 460)]
	[InlineData (false, 100, 440)]
	[InlineData (true, 0, 460)]
	public void BulletsAndExplosionsHurtTheCarByItsOwnerWithCrits (bool rocket, int crit, int hp)
	{
		World.BigWorld ();
		Car car = FirstCar (2);
		Vector3 from = car.transform.position + new Vector3 (0f, 1f, -10f);
		if (rocket) {
			// The -1 is the shooter's car id when it rides none (compare GetCarID below); the shot
			// starts 10 units on the car's -z side and 1 unit up.
			GamePool.rocketPool.Spawn (from, Vector3.zero).GetComponent<Rocket> ().Active ("2", "T2", -1, 40, crit, 150, 0, 0);
		} else {
			GamePool.bulletPool.Spawn (from, Vector3.zero).GetComponent<Bullet> ().Active ("2", "T2", -1, DeathCauses.AK47, 40, crit, 150, 0, 0);
		}
		HostFrames.RunSeconds (0.5f);
		// Exactly one RPCCarHit is sent, by the car's owner, and its first argument is the hp
		// left.
		Assert.Equal (hp, (int)Assert.Single (PhotonServer.sentRPCs, r => r.method == "RPCCarHit").args [0]);
		Assert.False (car.beDestroy);
		World.NoErrors ();
	}

	[Fact]
	public void ARidersShotsHitAnotherCarOfTheSameNumber ()
	{
		World.BigWorld ();
		Car[] cars = Cars (2);
		Human me = OnCar (cars [0]);
		Car other = cars [1];
		// The shooter's own car id is passed, yet a different car of the same number still takes
		// the hit.
		GamePool.bulletPool.Spawn (other.transform.position + new Vector3 (0f, 1f, -10f), Vector3.zero).GetComponent<Bullet> ().Active ("1", "Team1", me.GetCarID (), DeathCauses.AK47, 40, 0, 150, 0, 0);
		HostFrames.RunSeconds (0.5f);
		Assert.Equal (other.photonView.viewID, Assert.Single (PhotonServer.sentRPCs, r => r.method == "RPCCarHit").viewID);
		World.NoErrors ();
	}

	[Fact]
	public void ACarShotToZeroIsDestroyedPutsItsRidersOffAndOffersNoSeatAgain ()
	{
		World.BigWorld ();
		Car car = FirstCar (2);
		Human me = OnCar (car), rider = Rider (2, car);
		// 900 damage is more than the car's hp, so it is destroyed and both riders are put off.
		GamePool.bulletPool.Spawn (car.transform.position + new Vector3 (0f, 1f, -10f), Vector3.zero).GetComponent<Bullet> ().Active ("3", "T3", -1, DeathCauses.AK47, 900, 0, 150, 0, 0);
		HostFrames.RunSeconds (0.5f);
		Assert.True (car.beDestroy);
		Assert.Null (me.nowCar);
		Assert.Null (rider.nowCar);
		Assert.Equal (Flat (car.GetCarSeatAndTurret (0).getOffPoint.position), Flat (me.transform.position));
		Assert.True (Walking);
		// This is past the 2 s get-on wait, yet a destroyed car shows neither button nor label.
		HostFrames.RunSeconds (2.5f);
		Assert.False (Buttons.getOnCarButton.activeSelf);
		Assert.False (Label (car).activeSelf);
		World.NoErrors ();
	}

	[Fact]
	public void ADrivenCarKnocksDownAPlantThatGrowsBackAfterThirtySeconds ()
	{
		World.BigWorld ();
		Car car = FirstCar (2);
		OnCar (car);
		// The westmost plant is picked; the car is put 8 units west of it and driven east for 0.75
		// s, about 15 units at the rate seen above.
		Plant tree = Object.FindObjectsOfType<Plant> ().OrderBy (p => p.transform.position.x).First ();
		GameObject model = tree.GetComponentsInChildren<MeshRenderer> () [0].gameObject;
		car.transform.position = tree.transform.position - new Vector3 (8f, 0f, 0f);
		Drive (0.75f);
		Assert.False (model.activeSelf);
		Assert.False (tree.GetComponent<BoxCollider> ().enabled);
		// The plant stays down at 28.5 s and is back 1 s later, which brackets the thirty seconds.
		HostFrames.RunSeconds (28.5f);
		Assert.False (model.activeSelf);
		HostFrames.RunSeconds (1f);
		Assert.True (model.activeSelf);
		Assert.True (tree.GetComponent<BoxCollider> ().enabled);
		World.NoErrors ();
	}

	[Theory]
	[InlineData (0, true)]
	[InlineData (2, false)]
	public void OnlyCarNumberZeroMakesTheWaterBubble (int number, bool bubbles)
	{
		World.BigWorld ();
		Car car = FirstCar (2);
		// Cars normally carry their view id (500 or more) as id, so this override is the only way
		// a car gets number 0 here.
		car.id = number;
		QiPao water = World.Find<QiPao> ("QiPaoTrigger");
		ParticleSystem particles = water.GetComponentInChildren<ParticleSystem> ();
		Vector3 from = car.transform.position;
		car.transform.position = water.transform.position;
		// One frame is enough for the water trigger to react, both when the car enters and when it
		// leaves.
		HostFrames.RunFrame ();
		Assert.Equal (bubbles, particles.isPlaying);
		car.transform.position = from;
		HostFrames.RunFrame ();
		Assert.False (particles.isPlaying);
		World.NoErrors ();
	}
}
