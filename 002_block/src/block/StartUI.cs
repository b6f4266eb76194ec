/*
 * Wraps the start screen's update panel, which the constructor finds by child name. As an
 * IProgressViewer, it shows a phase notice and a percentage rounded up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace block {
	public class StartUI : IProgressViewer {
		GameObject obj_;

		GameObject update_obj_;
		Text notice_txt_;
		Text percent_txt_;

		public StartUI(GameObject obj){
			obj_ = obj;

			update_obj_ = obj_.transform.Find ("Update").gameObject;
			notice_txt_ = update_obj_.transform.Find ("NoticeTxt").GetComponent <Text>();
			percent_txt_ = update_obj_.transform.Find ("PercentTxt").GetComponent <Text>();

		}

		public void SetProgressPhase(string notice){
			notice_txt_.text = notice;
		}
		public void SetProgress(float percent){
			// Rounded up to a whole percent: 0.421 shows 43%, and 0 shows 0%.
			percent_txt_.text = Mathf.CeilToInt(percent * 100) + "%";
		}

		public void HideUpdatePanel() {
			update_obj_.SetActive (false);
		}
		public void Destroy() {
			Object.Destroy (obj_);
		}
	}
}
