/*
 * Holds the player's run state and drives it. Update counts down the speed-up, shield, strike and
 * post-revive timers and moves the player sideways within x -3..3. FixedUpdate adds Acceleration
 * times the step to the static TotalDistance and sends it to the UI. Pickups call SpeedUp and
 * Shield, and a deadly trap calls OnHitDieTrap and then BrokenShield. StartToFalling begins the
 * death sequence and keeps the best distance in PlayerPrefs. Awake reads the animator state first,
 * then UpdateModel swaps DevilAni for the Animator of the spawned model.
 */
using UnityEngine;
using Music;
namespace Quatevia.GamePlay
{
	/*
	 * Player spec property
	 */
	public class Property : MonoBehaviour
	{

		//Player states
		public enum State{
			Idle,
			Jumpimg,
			Falling,
			Die
		}

		//Model types
		public enum ModelType{
			Normal
		}

		public float ConstantK = 1f;
		/*
		* Velocity
		*/
		public float Velocity = 10f;

		public PlayMakerFSM DieFsm;

		/*
		 * 总时间
		 */
		private float m_TotalTime = 0f;
		/*
		 * 加速度 
		 * */
		public float Acceleration = 0f;
		/*
		 * Model Object
		 */
		private GameObject ModelObj;

		/*
		 * Player animation
		 */
		public Animator DevilAni;

		/*
		 * Ref DevilAni 's state
		 */

		private AnimatorStateInfo m_DevilAniStateInfo;

		/*
		 * Player state
		 */
		public State PlayerState = State.Idle;

		/*
		 * Have player model type
		 */
		public ModelType PlayerModelType = ModelType.Normal;

		/*
		 * About speed up
		 */
		private bool OnSpeedUp = false;

		/// <summary>
		/// Seconds left on the speed-up. It is counted down only while Jumpimg.
		/// </summary>
		private float S_DurationTime = 0f;
		/*
		 * Temp speed
		 */
		private float temp_Speed = 0f;

		/*
		 * Main Game Control
		 */
		public MainGameControlUI MainGameUI;

		public float HorizontalSpeed = 1f;

		/*
		 * UI horizontal control
		 */
		 public bool LeftHorizontal = false;
		 public bool RightHorizontal = false;
		/*
		* About shield
		*/
		private bool OnShield = false;
		private float Sh_DurationTime = 0f;

		public GameObject MagnetParticle; 

		public GameObject StrikeParticle;

		private bool OnStrike = false;

		private float St_DurationTime = 0f; 

		/// <summary>
		/// Set by OnRevive. While true, BrokenShield leaves the shield on after a hit.
		/// </summary>
		private bool FullShield = false;

		private float FullShieldTime = 3.0f;

		public GameObject _PlayGroundParent;

		/*
		 * Max acceleration
		 */

		public float MaxAcceleration = 74f;

		public float PlusValue = 1f;

		public GameObject SpeedUpParticle;

		public GameObject ShieldParticle;

		/// <summary>
		/// Static, so every Property shares one value. Awake resets it to 0.
		/// </summary>
		public static float TotalDistance = 0;

		/// <summary>
		/// Returns 0 when Idle or Die, and otherwise the negated Acceleration. Reading it while
		/// Falling with TotalDistance at or below 0 also switches the state to Die, so the getter
		/// has a side effect.
		/// </summary>
		public float Displacement{

			get{
				if(PlayerState == State.Die || PlayerState ==State.Idle)
				{
					return 0;
				}
				if(PlayerState == State.Falling)
				{
					if(TotalDistance <=0)
					{
						PlayerState = State.Die;
					}
				}
				return -1 * Acceleration;
			}
		}

		// Use this for initialization
		void Awake(){

			if(DevilAni != null)
			{
				m_DevilAniStateInfo = DevilAni.GetCurrentAnimatorStateInfo(0);
			}
			TotalDistance = 0f;
			UpdateModel ();

			// The base Acceleration, until a speed-up remembers the one it starts from.
			temp_Speed = Acceleration;
		
		}

		
		// Update is called once per frame
		void Update () {

			if(PlayerState == State.Idle)
			{
				return;
			}

			/*
			 * SpeedUp
			 */
			 if(OnSpeedUp)
			 {
			 	// During a speed-up in any state but Jumpimg, Update returns here. This also skips
			 	// the shield, strike and revive timers and the sideways movement for that frame.
			 	if(PlayerState != State.Jumpimg)
			 	{
			 		return;
			 	}
			 	S_DurationTime -= Time.deltaTime;
			 	if(S_DurationTime <0f)
			 	{
			 		// Restores the Acceleration saved when the boost began. For example, 20 with a
			 		// boost of 10 runs at 30 and drops back to 20.
			 		Acceleration = temp_Speed;
			 		OnSpeedUp = false;
			 		if(SpeedUpParticle != null)
			 		{
			 			SpeedUpParticle.SetActive(false);
			 		}
			 	}
			 }

			 /*
			 * Shield
			 */
			 if(OnShield)
			 {
			 	Sh_DurationTime -= Time.deltaTime;
			 	if(Sh_DurationTime< 0f)
			 	{
			 		OnShield = false;
			 		if(ShieldParticle != null)
			 		{
			 			ShieldParticle.SetActive(false);
			 		}
			 	}
			 }
			 /*
			 * Strike
			 */
			 if(OnStrike)
			 {
			 	St_DurationTime -= Time.deltaTime;
			 	if(St_DurationTime <0f)
			 	{
			 		OnStrike = false;
			 		if(StrikeParticle != null)
			 		{
			 			StrikeParticle.SetActive(false);
			 		}
			 	}
			 }

			 // FullShieldTime counts down from 3, set again at each revive.
			 if(FullShield)
			 {
			 	FullShieldTime -= Time.deltaTime;
			 	if(FullShieldTime <= 0f)
			 	{
			 		FullShield = false;
			 	}
			 }

			 /*
			  * Control player left and right
			  */
			 if(PlayerState == State.Jumpimg)
			 {
			 	if(Input.GetKey("left") || LeftHorizontal)
			 	{
			 		Vector3 m_pos = transform.position;
			 		m_pos.x -= HorizontalSpeed * Time.deltaTime;
			 		// Clamped at -3, as the right branch clamps at 3. For example, at x = -2.9
			 		// with HorizontalSpeed 1 and a 0.2 s frame, x would be -3.1 and becomes -3.
			 		if(m_pos.x < -3.0f)
			 		{
			 			m_pos.x = -3.0f;
			 		}
			 		transform.position = m_pos;
			 		if(DevilAni != null)
			 		{
			 			// The (int) cast truncates, so a HorizontalSpeed below 1 sends 0, which is
			 			// the value the idle branch sends.
			 			DevilAni.SetInteger("HorizontalSpeed",(int)HorizontalSpeed);
			 		}
			 		if(ModelObj != null)
			 		{
			 			Vector3 m_LocalScale = ModelObj.transform.localScale;
			 			// Faces the model left by making its x scale negative. The right branch
			 			// makes it positive again.
			 			if(m_LocalScale.x > 0f)
			 			{
			 				m_LocalScale.x = -1f * m_LocalScale.x;
			 				ModelObj.transform.localScale = m_LocalScale;
			 			}
			 		}
			 	}
			 	else if(Input.GetKey("right") || RightHorizontal)
			 	{
			 		Vector3 m_pos = transform.position;
			 		m_pos.x += HorizontalSpeed * Time.deltaTime;
			 		if(m_pos.x > 3.0f)
			 		{
			 			m_pos.x = 3.0f;
			 		}
			 		transform.position = m_pos;
			 		if(DevilAni != null)
			 		{
			 			DevilAni.SetInteger("HorizontalSpeed",(int)HorizontalSpeed);
			 		}
			 		if(ModelObj != null)
			 		{
			 			Vector3 m_LocalScale = ModelObj.transform.localScale;
			 			if(m_LocalScale.x < 0f)
			 			{
			 				m_LocalScale.x = -1f * m_LocalScale.x;
			 				ModelObj.transform.localScale = m_LocalScale;
			 			}
			 		}
			 	}
			 	else
			 	{
			 		if(DevilAni != null)
			 		{
			 			DevilAni.SetInteger("HorizontalSpeed",0);
			 		}
			 	}
			 }

		}
		
		void FixedUpdate()
		{
			if(PlayerState != State.Die && PlayerState != State.Idle)
			{
				m_TotalTime += Time.deltaTime;

				// A negative Acceleration while Jumpimg means Falling. TotalDistance then shrinks
				// every step.
				if(Acceleration< 0 && PlayerState == State.Jumpimg)
				{
					PlayerState = State.Falling;
				}

				// Inside FixedUpdate, Time.deltaTime gives the fixed step, so the distance does
				// not depend on the frame rate.
				TotalDistance += Acceleration * Time.deltaTime;

				MainGameUI.updateFarContent(TotalDistance);	
			}
			
		}

		 /// <summary>
		 /// Adds PlusValue with a cap. With the defaults, 73.5 + 1 becomes 74.
		 /// </summary>
		 public void PlusAcceleration()
		 {
		 	Acceleration += PlusValue;
		 	if(Acceleration >= MaxAcceleration)
		 		Acceleration = MaxAcceleration;
		 }

		 /*
		  * Speed up
		  */
		 public void SpeedUp(float durationTime, float addSpeed)
		 {
		 	if(PlayerState != State.Jumpimg)
		 		return ;
		 	// Adds the boost only once, remembering the Acceleration it starts from for its end, so
		 	// a second pickup during a speed-up just restarts the timer. Ignored unless Jumpimg.
		 	if(!OnSpeedUp)
		 	{
		 		temp_Speed = Acceleration;
		 		Acceleration += addSpeed;
		 	}
		 	OnSpeedUp = true;
		 	S_DurationTime = durationTime;
		 	if(SpeedUpParticle!= null)
		 	{
		 		SpeedUpParticle.SetActive(true);
		 	}
		 }

		 /*
		  * Shield
		  */
		 public void Shield(float durationTime)
		 {
		 	OnShield = true;
		 	Sh_DurationTime = durationTime;
		 	if(ShieldParticle != null)
		 	{
		 		ShieldParticle.SetActive(true);
		 	}
		 }

		 /// <summary>
		 /// Returns true when a shield took the hit. A normal shield is used up, but during
		 /// FullShield it stays on. Without a shield, it ends any speed-up and returns false, and
		 /// Acceleration keeps its current value.
		 /// </summary>
		 public bool BrokenShield()
		 {
		 	if(OnShield)
		 	{
		 		if(FullShield)
		 		{
		 			return true;
		 		}
		 		if(ShieldParticle != null)
		 		{
		 			ShieldParticle.SetActive(false);
		 		}
		 		OnShield = false;
		 		return true;
		 	}else
		 	{
		 		OnSpeedUp = false;
		 		if(SpeedUpParticle != null)
		 		{
		 			SpeedUpParticle.SetActive(false);
		 		}
		 		return false;
		 	}
		 }

		/*
		 * OnHitDieTrap
		 * Process Relevant things, like particle or animation.
		 */
		 public void OnHitDieTrap()
		 {
		 	OnStrike = true;
		 	St_DurationTime = 2f;
		 	if(StrikeParticle != null)
		 	{
		 		StrikeParticle.SetActive(true);
		 	}
		 }

		 public void OnDieAni()
		 {
		 	if(DevilAni != null)
		 	{
		 		DevilAni.Play("strike");
		 	}
		 }

		 public void StartToFalling()
		 {
		 	// Goes through the level controller's PlayerProperty rather than this instance's own
		 	// field.
		 	MainGameLevelController.Instance.PlayerProperty.DieFsm.SendEvent("Begin");
			Acceleration = 0;
			PlayerState = State.Falling;
			OnDieSaveHighFly();
		 }

		 private void OnDieSaveHighFly()
		 {

		 	int m_storeFly = PlayerPrefs.GetInt("BestFly");
		 	// GetInt gives 0 when the key is absent. The distance is stored truncated, so 123.9
		 	// saves 123.
		 	if(TotalDistance > m_storeFly)
		 	{
		 		PlayerPrefs.SetInt("BestFly",(int)TotalDistance);
		 	}
		 }

		 public void OnRevive()
		 {
		 	if(DevilAni != null)
		 	{
		 		DevilAni.Play("fly");
		 	}
		 	// Reviving restarts at Acceleration 15 with a 3 s shield, which FullShield keeps
		 	// through hits for the same 3 s.
		 	Acceleration = 15;
		 	FullShield = true;
		 	FullShieldTime = 3.0f;
		 	Shield(3.0f);
		 }

		 private void UpdateModel()
		 {
		 	UserData.PlayerType.Instance.Init();
		 	GameObject m_playerModel = UserData.PlayerType.Instance.PlayerModel;
		 	// Spawns the selected character model as a child at local (0, 1.47, 0), scaled by
		 	// 0.03, and takes its Animator as DevilAni.
		 	ModelObj = Instantiate(m_playerModel,Vector3.zero,m_playerModel.transform.localRotation) as GameObject;
		 	ModelObj.transform.SetParent(gameObject.transform);
		 	ModelObj.transform.localPosition = new Vector3(0,1.47f,0);
		 	ModelObj.transform.localScale = Vector3.one * 0.03f;
		 	DevilAni = ModelObj.GetComponent<Animator>();
		 }

		 public void EnableParticle(bool enable)
		 {
		 	// Toggles the child of _PlayGroundParent named after the current character, and only
		 	// when that child exists.
		 	if(_PlayGroundParent.transform.FindChild(UserData.PlayerType.Instance.CharacterData.getName()) != null)
		 	{
		 		_PlayGroundParent.transform.FindChild(UserData.PlayerType.Instance.CharacterData.getName()).gameObject.SetActive(enable);
		 	}
		 }
	}
}
