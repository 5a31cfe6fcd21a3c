/*
 * Drives a single melee enemy as a small state machine over the active players. SetInitialTarget
 * picks the nearest player and must run before Update, which walks the enemy toward that target.
 * OnTriggerStay switches to Attack when the enemy touches the target, the next Update deals one
 * hit, and the AttackDelay coroutine frees the enemy after the cooldown. TakeDamage lowers the
 * health held in Data and parks the enemy in Dead, which stops both movement and attacks.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {
	
	public enum state{
		Idle = 0,
		Walk,
		Attack,
		Wait,
		Dead,
		Victory
	}

	public bool IsDead{get{return _CurrentState == state.Dead;}}
	
	public EnemyData Data;

	private bool CanAttack {
		get {
			return _CurrentState == state.Idle || _CurrentState == state.Walk;
		}
	}

	private state _CurrentState;
	private ActivePlayer _Target;

	void Start(){
		_CurrentState = state.Idle;
	}
	
	void Update () {
		if (_CurrentState == state.Attack) {
			_Target.playerAvatar.GetComponent<Player>().TakeDamage(Data.Damage);
			_CurrentState = state.Wait;

			if(_Target.playerAvatar.GetComponent<Player>().CurrentState == Player.state.Dead){
				TargetNewPlayer();
			}

			// The coroutine returns the state to Idle after the cooldown, unless the enemy died; until
			// then Wait blocks both moving and attacking.
			StartCoroutine(AttackDelay());

		}
		if (_CurrentState == state.Idle || _CurrentState == state.Walk) {
			transform.position = Vector3.MoveTowards (transform.position, _Target.playerAvatar.transform.position, Data.Speed * Time.deltaTime);
			_CurrentState = state.Walk;
			// Mirrors the enemy on x so it faces the target, using -1 when the target is to its
			// left.
			transform.localScale = new Vector3(_Target.playerAvatar.transform.position.x < transform.position.x ? -1 : 1, 1,1);
		}
	}

	void OnTriggerStay(Collider other){
		// Only contact with the current target counts, and only while idle or walking, so the
		// enemy never re-enters Attack during Wait.
		if (other.gameObject == _Target.playerAvatar && CanAttack) {
			_CurrentState = state.Attack;
		}
	}

	IEnumerator AttackDelay(){
		yield return new WaitForSeconds(Data.AttackCooldown);
		if (!IsDead) {
			_CurrentState = state.Idle;
		}
	}

	public void SetInitialTarget(){
        foreach (ActivePlayer p in GameData.instance.ActiveList)
        {
			if(_Target == null){
				_Target = p;
			}

			// Ties go to the later player: with distances 3, 2 and 2 the third player wins. If
			// _Target was already set, the search starts from it.
			if(Vector3.Distance(this.transform.position, p.playerAvatar.transform.position) <= Vector3.Distance(this.transform.position, _Target.playerAvatar.transform.position)){
				_Target = p;
			}

		}
	}

	void TargetNewPlayer(){
		ActivePlayer deadTarget = _Target;
		foreach(ActivePlayer p in GameData.instance.ActiveList){
			// Targets the nearest living player, with ties going to the later one in the list; the
			// dead target stays only when nobody is alive.
			if(p.playerAvatar.GetComponent<Player>().CurrentState != Player.state.Dead && (_Target == deadTarget || Vector3.Distance(this.transform.position, p.playerAvatar.transform.position) <= Vector3.Distance(this.transform.position, _Target.playerAvatar.transform.position))){
				_Target = p;
			}
		}
	}

	public void TakeDamage(int damage){
		Data.Health -= damage;
		// Health is clamped to zero, and once the enemy is Dead the AttackDelay coroutine no
		// longer returns it to Idle.
		if (Data.Health <= 0) {
			Data.Health = 0;
			_CurrentState = state.Dead;
		}
	}

}

[System.Serializable]
public class EnemyData{
	
	public int Id;
	
	//Movement
	public float Speed = 3.0f;
	
	//Attack
	public int Damage = 5;
	public float AttackCooldown = 2.0f;
	
	//Health
	public int Health = 100;
}
