/*
 * Photon observed-view sync for a generic Rigidbody object. The owner writes position, rotation
 * and velocity in OnPhotonSerializeView, and other clients read them and extrapolate in
 * FixedUpdate.
 */
using UnityEngine;

public class NetworkObj : Photon.PunBehaviour
{
    Rigidbody rb;
    private Vector3 correctPlayerPos;
    private Quaternion correctPlayerRot;
    private Vector3 currentVelocity;
    private float updateTime;


    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void FixedUpdate()
    {
        if (!photonView.isMine)
        {
            // The extrapolation time has no cap, so the estimate keeps moving along the velocity
            // until the next packet arrives.
            Vector3 estimatedPosition = correctPlayerPos + currentVelocity * (Time.time - updateTime);
            transform.position = Vector3.Lerp(transform.position, estimatedPosition, Time.deltaTime * 10);
            transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime * 10);
        }
    }

    void OnPhotonSerializeView(PhotonStream stream,PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // The reading side must keep this same order: position, rotation, velocity.
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
            stream.SendNext(rb.velocity);
            correctPlayerPos = transform.position;
            correctPlayerRot = transform.rotation;
            currentVelocity = rb.velocity;
            updateTime = Time.time;
        }
        else
        {
            // The casts assume the writer's order and types; updateTime marks when the packet
            // arrived, which is the base for extrapolation.
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
            currentVelocity = (Vector3)stream.ReceiveNext();
            updateTime = Time.time;
        }
    }
}
