/*
 * Keeps a stack of on-screen text labels under this object. Each AddNewBroadcastMessage overload
 * first drops list entries whose labels are already destroyed. It then builds the text, which is
 * raw, comes from a game event, or comes from a death cause with player IDs. Next it instantiates
 * a UILabel child with that text, then restacks all labels so the newest sits lowest. messageList
 * is the shared state, and Reset destroys every label and empties it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 播放广播类
/// </summary>
public class BroadcastSystem : MonoBehaviour
{
    /// <summary>
    /// 消息预制件
    /// </summary>
    [SerializeField]
    private UILabel broadcastMessage_Prefab;

    private GameManager gameManager;

    /// <summary>
    /// Holds each label's Transform in the order added; a label destroyed elsewhere stays listed
    /// until ClearNull removes it.
    /// </summary>
    private ArrayList messageList = new ArrayList();

    void Start()
    {
        gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
    }

    public void Welcome()
    {
    }

    void Welcome1()
    {
        if (Localization.language == "简体中文")
        {
            AddNewBroadcastMessage("游戏目标：拾取武器，逃避毒气，成为最后一个幸存者");
        }
        else 
        {
            AddNewBroadcastMessage("Goal: Pickup Arms, away from Gas, Become the last Survivor");
        }
    }

    /// <summary>
    /// Every overload runs the same three steps: purge, append, restack. Purging first keeps
    /// SetBroadcastMessagePosition from touching a destroyed Transform.
    /// </summary>
    public void AddNewBroadcastMessage(GameBroadcastEventType gameBroadcastEventType, string whoOrWhere)
    {
        ClearNull();
        messageList.Add(InstanitateBroadcastMessage(CombineContent(gameBroadcastEventType, whoOrWhere)));
        SetBroadcastMessagePosition();
    }

    /// <summary>
    /// Death-notice overload; the IDs reach the text only through the per-cause templates in
    /// CombineContent.
    /// </summary>
    public void AddNewBroadcastMessage(DeathCauses deathCauses, string attackerID, string deadID)
    {
        ClearNull();
        messageList.Add(InstanitateBroadcastMessage(CombineContent(deathCauses, attackerID, deadID)));
        SetBroadcastMessagePosition();
    }   

    /// <summary>
    /// Raw-text overload; the text is shown as given, so callers such as Bombing choose the
    /// language themselves.
    /// </summary>
    public void AddNewBroadcastMessage(string message)
    {
        ClearNull();
        messageList.Add(InstanitateBroadcastMessage(message));
        SetBroadcastMessagePosition();
    }

    /// <summary>
    /// Creates one label with the given text as a child of this object and returns its Transform
    /// for messageList.
    /// </summary>
    Transform InstanitateBroadcastMessage(string message)
    {
        UILabel _message = GameObject.Instantiate(broadcastMessage_Prefab) as UILabel;
        _message.text = message;
   
        // Turning the instance off and on again makes its components receive OnDisable and
        // OnEnable once more.
        _message.gameObject.SetActive(false);
        _message.gameObject.SetActive(true);
        // Assigning parent directly keeps the world scale, so the local scale is set back to one
        // afterwards.
        _message.transform.parent = this.transform;
        _message.transform.localScale = Vector3.one;

        return _message.transform;
    }

    private void ClearNull()
    {
        if (messageList.Count > 0)
        {
            // Walks backwards so that RemoveAt does not shift entries still to be checked.
            for (int i = messageList.Count - 1; i >= 0; i--)
            {
                Transform messageTF = messageList[i] as Transform;

                // Unity's overloaded equality makes a destroyed label's Transform compare equal to
                // null, for example after BroadcastMessage.DestroyMessage.
                if (messageTF == null)
                {
                    messageList.RemoveAt(i);
                }
            }
        }
    }

    private void ClearAll()
    {
        // Unlike ClearNull, destroys every label still alive and removes every entry, live or not.
        if (messageList.Count > 0)
        {
            for (int i = messageList.Count - 1; i >= 0; i--)
            {
                Transform messageTF = messageList[i] as Transform;

                if (messageTF)
                {
                    GameObject.Destroy(messageTF.gameObject);
                }

                messageList.RemoveAt(i);
            }
        }
    }

    private void SetBroadcastMessagePosition()
    {
        if (messageList.Count > 0)
        {
            int count = 0;

            // The newest entry goes to y = 0 and each older one 40 units higher; with three
            // messages the newest sits at 0, the middle at 40 and the oldest at 80.
            for (int i = messageList.Count - 1; i >= 0; i--)
            {
                Transform messageTF = messageList[i] as Transform;

                // The cast relies on every entry being a Transform, and ClearNull has just removed
                // destroyed ones.
                messageTF.localPosition = new Vector3(0, count * 40, 0);
                count++;
            }
        }
    }

    public void Reset()
    {
        // After this the list is empty, so the next message stacks from y = 0 again.
        ClearAll();
    }

    /// <summary>
    /// 组合内容
    /// </summary>
    private string CombineContent(GameBroadcastEventType gameBroadcastEventType, string whoOrWhere)
    {
        // Chinese text is used only when the language is exactly "简体中文"; any other value gets
        // English. Survivor-death texts report one fewer than GameManager.leftSurvivorCount, so a
        // count of 10 gives "9 Survivors left". Unlisted event types return an empty string, which
        // the caller still turns into a label.
        switch (gameBroadcastEventType)
        {
            case GameBroadcastEventType.SurvivorBeKilledWithGunDown:
                if (Localization.language == "简体中文")
                {
                    return "一名幸存者被击毙了，剩余" + (GameManager.leftSurvivorCount - 1) + "名";
                }
                else
                {
                    return "1 Survivor been shot，" + (GameManager.leftSurvivorCount - 1) + " Survivors left";
                }
           
            case GameBroadcastEventType.SurvivorBeKilledWithExplosion:
                if (Localization.language == "简体中文")
                {
                    return "一名幸存者被炸死了，剩余" + (GameManager.leftSurvivorCount - 1) + "名";
                }
                else
                {
                    return "1 Survivor been blow-up，" + (GameManager.leftSurvivorCount - 1) + " Survivors left";
                }
                         
            case GameBroadcastEventType.SurvivorDrowningBeKilledWithPoison:
                if (Localization.language == "简体中文")
                {
                    return "一名幸存者被毒气毒死了，剩余" + (GameManager.leftSurvivorCount - 1) + "名";
                }
                else
                {
                    return "1 Survivor ran into gas，" + (GameManager.leftSurvivorCount - 1) + " Survivors left";
                }
           
            case GameBroadcastEventType.SurvivorDrowned:
                if (Localization.language == "简体中文")
                {
                    return "一名幸存者溺水了，剩余" + (GameManager.leftSurvivorCount - 1) + "名";
                }
                else
                {
                    return "1 Survivor been drown，" + (GameManager.leftSurvivorCount - 1) + " Survivors left";
                }
           
            case GameBroadcastEventType.ACertainAreaIsFierceFighting:
                if (Localization.language == "简体中文")
                {
                    return "某地区正在发生激烈战斗";
                }
                else
                {
                    return "Somewhere is battling";
                }
             
            case GameBroadcastEventType.SuppliesHaveBeenPutToTheSafetyPoint:
                if (Localization.language == "简体中文")
                {
                    return "补给品已投放";
                }
                else
                {
                    return "Supplies have been drop";
                }
           
            case GameBroadcastEventType.SupplyPlaneCrashedInACertainAreaALargeNumberOfScatteredSupplies:
                if (Localization.language == "简体中文")
                {
                    return "补给飞机坠毁，大量补给品散落";
                }
                else
                {
                    return "Plane crash lots of supplies been drop";
                }
           
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// 组合内容
    /// </summary>
    private string CombineContent(DeathCauses deathCauses, string attackerID, string deadID)
    {
        // The IDs are inserted as given. Disconnect uses neither ID, Drowned and PoisonGas use
        // only deadID, and the weapon causes use both. Unlisted causes return an empty string.
        switch (deathCauses)
        {
            case DeathCauses.Disconnect:
                if (Localization.language == "简体中文")
                {
                    return "一名幸存者被神秘力量带走了";
                }
                else
                {
                    return "A survivor was taken by a mysterious force";
                } 

            case DeathCauses.Drowned:
                if (Localization.language == "简体中文")
                {
                    return deadID + " 被淹死了";
                }
                else
                {
                    return deadID + " drowned";
                }

            case DeathCauses.Pistol:
                if (Localization.language == "简体中文")
                {
                    return deadID + " 被 " + attackerID + " 用手枪击毙了";
                }
                else
                {
                    return deadID + " was shot by " + attackerID + " with a pistol";
                }

            case DeathCauses.AK47:
                if (Localization.language == "简体中文")
                {
                    return deadID + " 被 " + attackerID + " 用AK47击毙了";
                }
                else
                {
                    return deadID + " was shot by " + attackerID + " with an AK47";
                } 

            case DeathCauses.GatlingGun:
                if (Localization.language == "简体中文")
                {
                    return deadID + " 被 " + attackerID + " 用加特林击毙了";
                }
                else
                {
                    return deadID + " was shot by " + attackerID + " with a gatling gun";
                } 

            case DeathCauses.Shotgun:
                if (Localization.language == "简体中文")
                {
                    return deadID + " 被 " + attackerID + " 用霰弹枪击毙了";
                }
                else
                {
                    return deadID + " was shot by " + attackerID + " with a shotgun";
                } 

            case DeathCauses.RPG:
                if (Localization.language == "简体中文")
                {
                    return deadID + " 被 " + attackerID + " 用火箭弹炸死了";
                }
                else
                {
                    return deadID + " was blown up by " + attackerID + " with a rocket";
                } 

            case DeathCauses.SniperRifle:
                if (Localization.language == "简体中文")
                {
                    return deadID + " 被 " + attackerID + " 用狙击步枪击毙了";
                }
                else
                {
                    return deadID + " was shot by " + attackerID + " with a sniper rifle";
                }

            case DeathCauses.Grenade:
                if (Localization.language == "简体中文")
                {
                    return deadID + " 被 " + attackerID + " 用手榴弹炸死了";
                }
                else
                {
                    return deadID + " was blown up by " + attackerID + " with a grenade";
                } 

            case DeathCauses.Poison:
                if (Localization.language == "简体中文")
                {
                    return deadID + " 被 " + attackerID + " 用水银子弹毒死了";
                }
                else
                {
                    return deadID + " was poisoned by " + attackerID + " with mercury bullets";
                } 

            case DeathCauses.PoisonGas:
                if (Localization.language == "简体中文")
                {
                    return deadID + " 被毒雾毒死了";
                }
                else
                {
                    return deadID + " died in the poison gas";
                } 

            default:
                return string.Empty;
        }
    }
}
