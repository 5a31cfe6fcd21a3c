/*
 * Controls one player avatar from its joystick. Each LateUpdate reads input, moves the avatar and
 * its waddle tilt, advances any attack charge and regenerates stamina while the player stands
 * still. It also passes state changes to the Animator and reports health and stamina to the
 * player's panel. An attack goes through a WindUp that drains stamina until the button is released
 * or the charge runs out, then hits every other avatar within 0.5 units through TakeDamage.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Player : MonoBehaviour
{

    public enum state
    {
        Idle = 0,
        Walk,
        WindUp,
        Attack,
        Hit,
        Block,
        Dodge,
        Dead,
        Victory
    }

    public enum direction
    {
        Left = 0,
        Right
    }

    public CharacterStats Stats;

    public state CurrentState { get; private set; }

    public int Joystick { get; set; }

    public int Health { get; private set; }
    public float Stamina { get; private set; }

	public GameObject sprite;

	private bool CanMove
	{
		get
		{
			return CurrentState == state.Idle || CurrentState == state.Walk;
		}
	}
	
	private bool CanAttack
	{
		get
		{
			// WindUp counts as able to attack even without stamina, so releasing the button still
			// finishes a charge that has started.
			return (Stamina >= Stats.BaseAttackCost && (CurrentState == state.Idle || CurrentState == state.Walk)) || CurrentState == state.WindUp;
		}
	}

    private Vector2 _Direction = Vector2.zero;
    private bool CanRegenStamina;
    private Vector3 _Velocity = Vector3.zero;
    private Player.direction _Facing;
    private state _PreviousState = state.Dead;

    int _WaddleDirection;

    float _WindUpTime;
    float _OriginalStamina;

    // Use this for initialization
    void Start()
    {
        Health = Stats.MaxHealth;
        Stamina = Stats.MaxStamina;
    }

    void LateUpdate()
    {
        // Records the state at the start of the frame, so the Animator is only told when the state
        // changed during this LateUpdate.
        _PreviousState = CurrentState;

        if (CurrentState != state.Dead)
        {
            CheckInput();
            Move();

            if (CurrentState == state.WindUp)
            {
                _WindUpTime += Time.deltaTime;
                // Reaching the charge limit forces the attack at full charge.
                if (_WindUpTime >= Stats.MaxChargeTime)
                {
                    _WindUpTime = Stats.MaxChargeTime;
                    Attack();
                }

                // Stamina drains from the value left after the base cost. With default stats
                // ChargePerSecond is 15 / 2 = 7.5: starting from 100, pressing A leaves 90, after
                // one second this gives ceil(90 - 7.5) = 83, and at two seconds it gives 75, when
                // the attack fires.
                Stamina = Mathf.CeilToInt(_OriginalStamina - (_WindUpTime * Stats.ChargePerSecond));
                if (Stamina <= 0)
                {
                    Stamina = 0;
                    // The charge limit may already have fired Attack above in this frame; this
                    // check stops a second hit.
                    if (CurrentState == state.WindUp)
                    {
                        Attack();
                    }
                }
            }
 
			sprite.transform.localScale = new Vector3 (_Facing == Player.direction.Left ? 1 : -1,1,1);
	      
            // CheckInput only sets this when the player can move but gives no stick input, so
            // stamina refills at StaminaRegenRate per second only while standing idle, capped at
            // MaxStamina.
            if (CanRegenStamina)
            {
                Stamina += Stats.StaminaRegenRate * Time.deltaTime;
                if (Stamina >= Stats.MaxStamina)
                {
                    Stamina = Stats.MaxStamina;
                }
            }
        }

		if (_PreviousState != CurrentState) {
			gameObject.GetComponentInChildren<Animator> ().SetInteger ("state", (int)CurrentState);
		}

        // Movement is applied straight to the transform, so any velocity the physics engine gave
        // the body is cleared each frame.
        rigidbody.velocity = Vector3.zero;

        GameData.instance.GetPlayer(this.Joystick).panel.setStamina((int)Stamina);
        GameData.instance.GetPlayer(this.Joystick).panel.setHealth(Health);
    }

    private void Attack()
    {
        foreach(ActivePlayer player in GameData.instance.ActiveList)
        {
            if (player.playerAvatar != this.gameObject)
            {
                float dist = Vector3.Distance(player.playerAvatar.transform.position, this.gameObject.transform.position);
                // An avatar at exactly zero distance is skipped as well. Damage is the base cost
                // plus the charge seconds, floored: 10 + 1.3 s gives 11.
                if (dist != 0 && dist <= 0.5f)
                {
                    player.playerAvatar.GetComponent<Player>().TakeDamage(Mathf.FloorToInt((Stats.BaseAttackCost + _WindUpTime)));
                }
            }
        }
        
		CurrentState = state.Attack;
		StartCoroutine (CompleteAnimation ());
    }

    private void CheckInput()
    {
        CanRegenStamina = false;

        if (CanMove)
        {
            _Direction.x = InputManager.GetAxis(Joystick, InputManager.inputs.LA_X);
            _Direction.y = InputManager.GetAxis(Joystick, InputManager.inputs.LA_Y);
            _Velocity = new Vector3(_Direction.x * Stats.HorizontalSpeed * Time.deltaTime, 0, _Direction.y * Stats.VerticalSpeed * Time.deltaTime);

            if (_Direction != Vector2.zero)
            {
                // Facing only changes while the stick is off centre, and pure vertical input, with
                // x at 0, turns the player right.
                _Facing = _Direction.x < 0 ? Player.direction.Left : Player.direction.Right;
                CurrentState = state.Walk;
            }
            else
            {
                CurrentState = state.Idle;
                CanRegenStamina = true;
            }

            
        }
        else
        {
            _Velocity = Vector3.zero;
        }

        if (CanAttack)
        {
            if (InputManager.GetButtonDown(Joystick, InputManager.inputs.A))
            {
                CurrentState = state.WindUp;
                // The base cost is paid up front, and the remaining stamina becomes the baseline
                // that the charge drains in LateUpdate.
                Stamina -= Stats.BaseAttackCost;
                _WindUpTime = 0;
                _OriginalStamina = Stamina;
            }

            if (CurrentState == state.WindUp && InputManager.GetButtonUp(Joystick, InputManager.inputs.A))
            {
                Attack();
            }
        }

        // Block can begin from any state while stamina is above zero; releasing B always returns
        // to Idle.
        if (Stamina > 0)
        {
            if (InputManager.GetButtonDown(Joystick, InputManager.inputs.B))
            {
                CurrentState = state.Block;
            }
        }

        if (InputManager.GetButtonUp(Joystick, InputManager.inputs.B))
        {
            CurrentState = state.Idle;
        }

    }

    private void Move()
    {
        gameObject.transform.position += _Velocity;
        if (CurrentState == state.Walk)
        {
            // A zero direction means no waddle is running. The first tilt goes to 10 degrees in
            // half the period, then SwitchWaddleDirection swings between the two 20-degree sides.
            if (_WaddleDirection == 0)
            {
                _WaddleDirection = _Facing == Player.direction.Left ? -1 : 1;
                sprite.transform.DOKill();
                sprite.transform.DOLocalRotate(new Vector3(0, 0, -(_WaddleDirection * 10)), AnimationTime()/2, RotateMode.Fast).OnComplete(SwitchWaddleDirection);
            }
        }
        else
        {
            sprite.transform.DOKill();
            sprite.transform.localRotation = new Quaternion(sprite.transform.localRotation.x, sprite.transform.localRotation.y, 0, sprite.transform.localRotation.w);
            // Resetting to zero also ends the tween chain, since SwitchWaddleDirection keeps a
            // zero direction at zero and starts no new tween.
            _WaddleDirection = 0;
        }
    }

    private void SwitchWaddleDirection()
    {
        _WaddleDirection *= -1;
        if (_WaddleDirection != 0)
        {
            sprite.transform.DOLocalRotate(new Vector3(0, 0, -(_WaddleDirection * 20)), AnimationTime(), RotateMode.Fast).OnComplete(SwitchWaddleDirection);
        }
    }

    public void TakeDamage(int damage)
    {

        // While blocking, stamina absorbs the hit and only the overflow reaches health. With 4
        // stamina and 12 damage, stamina drops to -8, health loses 8 and the player is Hit; if
        // stamina covers the whole hit, the player Dodges. An attacking player takes no damage.
        if (CurrentState == state.Block)
        {
            Stamina -= damage;

            if (Stamina < 0)
            {
                Health -= Mathf.FloorToInt(Mathf.Abs(Stamina));
                Stamina = 0;
                if (Health <= 0)
                {
                    Health = 0;
                    CurrentState = Player.state.Dead;
                }
                else
                {
                    CurrentState = state.Hit;
                }
            }
            else
            {
                CurrentState = state.Dodge;
            }
        }
        else if (CurrentState != state.Attack)
        {
            Health -= damage;
            if (Health <= 0)
            {
                Health = 0;
                CurrentState = Player.state.Dead;
            }
            else
            {
                CurrentState = state.Hit;
            }
        }

        if (CurrentState != state.Dead)
        {
        	// After 0.4 s the state returns to Idle, whatever it was by then, unless the player died.
        	StartCoroutine(CompleteAnimation());
			
		}
		// The Animator is set right away, because changes made outside LateUpdate are missed by
		// its previous-state comparison.
		gameObject.GetComponentInChildren<Animator> ().SetInteger ("state", (int)CurrentState);
    }

    public void GiveHealth(int health)
    {
        Health += health;
        if (Health >= Stats.MaxHealth)
        {
            Health = Stats.MaxHealth;
        }
    }
	
	IEnumerator CompleteAnimation(){
		yield return new WaitForSeconds (0.4f);
		if (CurrentState != Player.state.Dead) {
			CurrentState = Player.state.Idle;
		}
		gameObject.GetComponentInChildren<Animator> ().SetInteger ("state", (int)CurrentState);
	}

    private float AnimationTime()
    {
        float axisValue = Mathf.Abs(_Velocity.x) > Mathf.Abs(_Velocity.z) ? _Velocity.x : _Velocity.z;
        // Uses the larger per-frame velocity component, so frame time matters as well as speed:
        // 0.1 units per frame gives 10 / 0.1 / 1000 = 0.1 s. With no movement the division gives
        // infinity, which clamps to 0.5 s.
        float animTime = Mathf.Abs(10 / axisValue) / 1000f;
        return Mathf.Clamp(animTime, 0.1f, 0.5f);
    }
}

[System.Serializable]
public class CharacterStats
{
    [SerializeField]
    private float horizontalSpeed = 5f;
    public float HorizontalSpeed { get { return horizontalSpeed; } }

    [SerializeField]
    private float verticalSpeed = 5f;
    public float VerticalSpeed { get { return verticalSpeed; } }

    [SerializeField]
    private float staminaRegenRate = 3f;
    public float StaminaRegenRate { get { return staminaRegenRate; } }

    [SerializeField]
    private float maxChargeTime = 2f;
    public float MaxChargeTime { get { return maxChargeTime; } }

    [SerializeField]
    private int baseAttackCost = 10;
    public int BaseAttackCost { get { return baseAttackCost; } }

    [SerializeField]
    private int maxChargeCost = 15;
    /// <summary>
    /// An int divided by a float gives a float: 15 / 2 is 7.5 stamina per second.
    /// </summary>
    public float ChargePerSecond { get { return (maxChargeCost / maxChargeTime); } }

    [SerializeField]
    private int maxHealth = 100;
    public int MaxHealth { get { return maxHealth; } }

    [SerializeField]
    private int maxStamina = 100;
    public int MaxStamina { get { return maxStamina; } }


}
