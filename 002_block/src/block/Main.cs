/*
 * Boots the game through a small state machine on a persistent object. Awake adds an
 * AssetBundleManager and registers a manifest-loading state and a run state. Start enters manifest
 * loading, and Update ticks whichever state is current. When the manifest has loaded, the run
 * state keeps the screen awake. It starts the ad, analytics and Lua services only when its
 * identifier and time checks pass, then ticks the Lua manager every frame. MainUpdateState runs a
 * bundle update and then returns to manifest loading.
 */
using UnityEngine;

using UnityEngine.UI;
using block;
using fr;
namespace block {
	public class Main : MonoBehaviour {

		private StateMachine fsm_ = new StateMachine();

		void Awake(){
			// Kept across scene loads, so the state machine and the added AssetBundleManager
			// persist.
			DontDestroyOnLoad (gameObject);

			gameObject.AddComponent <AssetBundleManager>();

			// States must be added before Start, because Goto calls here and in the states refer
			// to these id strings.
			fsm_.AddState (new MainLoadManifestState ("load_manifest"));
			fsm_.AddState (new MainRunState ("run", null));
		}

		void Start () {
			fsm_.Goto ("load_manifest");
		}

		void Update () {
			fsm_.Tick (Time.deltaTime);
		}
		void OnApplicationFocus(bool focus){
			Debug.Log ("facuse");
			UnityEventPublisher.OnApplicationFocus(focus);
		}


	}

	public class MainLoadManifestState : State {
		public MainLoadManifestState(string id) : base(id){
		}
		public override void OnEnter (){

			AssetBundleManager.instance.LoadManifestAync(OnComplete);
		}
		void OnComplete(){
			fsm.Goto ("run");
			
		}
	}



	public class MainRunState : State {
		StartUI ui_;
		public MainRunState(string id, StartUI ui) : base(id){
		}
		public override void OnEnter (){
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			// Any other identifier, or a clock past the fixed date below, returns early and skips
			// every service start.
			if(Application.identifier != "com.alroro.jamblast")
				return;
		System.DateTime dd = new System.DateTime(2019, 6, 1);
		if (System.DateTime.Now> dd)
			return;
			IronSourceHandler.Init();
			GameAnalytics.Init();

            Singleton<LuaManager>.instance.Init();
			Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "android");
		}
		public override void Tick(float dt){
			Singleton<LuaManager>.instance.Tick();
		}
	}

	public class MainUpdateState : State {
		GameObject main_obj_;
		block.StartUI start_ui_;
		AssetBundleUpdator ab_updator_;
		block.Updator updator_;
		public MainUpdateState(string id ,GameObject main_obj, StartUI ui):base(id){
			main_obj_ = main_obj;
			start_ui_ = ui;
		}
		public override void OnEnter(){
			ab_updator_ = main_obj_.AddComponent <AssetBundleUpdator>();
			updator_ = new block.Updator (ab_updator_, start_ui_);
			updator_.StartUpdate (()=>{
				OnComplete ();
			});
		}
		public override void Tick(float dt){
			updator_.Tick( dt);
		}
		/// <summary>
		/// Destroys the AssetBundleUpdator component added in OnEnter and drops all references
		/// before going back to manifest loading.
		/// </summary>
		void OnComplete(){
			UnityEngine.Object.Destroy (ab_updator_ );
			ab_updator_ = null;
			updator_ = null;
			start_ui_ = null;
			fsm.Goto ("load_manifest");
		}
	}
}
