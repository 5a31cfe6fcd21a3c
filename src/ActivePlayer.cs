/*
 * Holds one joined player's id, joystick id, chosen job index, ready flag, UI panel and avatar.
 * Constructing it asks UI_Battle.instance for a new panel, so that singleton must already exist,
 * and then tints the panel border by player number.
 */
using UnityEngine;

//A Placeholder for Player data and assets
public class ActivePlayer
{

    private int _PlayerId;
    
    private int _Joy_Id;

    public PlayerPanel panel;

    public GameObject playerAvatar;

    public int Job_Id;

    public bool playerReady;

    

    public ActivePlayer(int player,int joy)
    {
        _PlayerId = player;
        _Joy_Id = joy;

        panel = UI_Battle.instance.NewPlayerPanel();

        // Player numbers 1 to 4 get red, blue, green and yellow borders; any other number leaves
        // the border as the panel created it.
        switch (_PlayerId)
        {
            case 1:
                {
                    panel.setBorder(Color.red);
                    break;
                }

            case 2:
                {
                    panel.setBorder(Color.blue);
                    break;
                }

            case 3:
                {
                    panel.setBorder(Color.green);
                    break;
                }

            case 4:
                {
                    panel.setBorder(Color.yellow);
                    break;
                }

            default: { break; }
        }


    }

    public int PlayerId
    {
        get { return _PlayerId; }
    }

    //joystick controller id
    public int Joy_Id
    {
        get { return _Joy_Id; }
    }




}
