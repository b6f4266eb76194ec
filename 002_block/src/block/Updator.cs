/*
 * Drives an AssetBundleUpdator through extract, check and update phases, polling once per Tick.
 * Each Enter method starts a phase, swaps in its tick delegate, and resets the viewer to that
 * phase at 0. The tick reports progress and moves on once progress reaches 1. Extraction runs only
 * when needed and always leads to a check, and the update runs only if the check finds one.
 */
using UnityEngine;

using System;

using fr;

namespace block {
	public class Updator
	{
		bool is_complete_ = false;
		public Updator( AssetBundleUpdator updator ,IProgressViewer progress_view) {
			updator_ = updator;
			progress_view_ = progress_view;
		}
		public void StartUpdate(Action complete_cb) {
			if (updator_.IsNeedExtract ()) {
				EnterExtractCheck ();
			} else {
				EnterUpdateCheck ();
			}
			// Assigned after the first phase starts. This works because Complete is reached only
			// from a later Tick.
			complete_cb_ = complete_cb;
		}
		public void Tick(float dt) {
			if (is_complete_)
				return;
			
			if (state_tick_ != null) {
				state_tick_ ();
			}
		}

		System.Action state_tick_;

		void EnterExtractCheck() {
			updator_.StartExtract();
			state_tick_ = ExtractTick;
			SetProgressPhase ("extract");
		}
		void ExtractTick() {
			SetProgress (updator_.Progress());
			if (updator_.Progress() >= 1)
				EnterUpdateCheck ();
		}
		void EnterUpdateCheck() {
			updator_.StartCheck();
			state_tick_ = UpdateCheckTick;
			SetProgressPhase ("update_check");
		}
		void UpdateCheckTick() {
			SetProgress(updator_.Progress());
			if (updator_.Progress () >= 1) {
				if(updator_.IsNeedUpdate()) {
					EnterUpdate ();
				} else {
					Complete ();
				}
			}
		}
		void EnterUpdate() {
			updator_.StartUpdate();
			state_tick_ = UpdateTick;
			SetProgressPhase ("update");
		}
		void UpdateTick() {
			SetProgress (updator_.Progress());
			if (updator_.Progress () >= 1) {
				Complete ();
			}
		}
		/// <summary>
		/// Runs once, since is_complete_ stops all further ticks.
		/// </summary>
		void Complete() {
			state_tick_ = null;
			is_complete_ = true;
			if (complete_cb_ != null)
				complete_cb_ ();
		}

		void SetProgressPhase(string phasename) {
			progress_view_.SetProgressPhase (phasename);
			progress_view_.SetProgress (0);
		}
		void SetProgress(float percent) {
			progress_view_.SetProgress (percent);
		}
		IProgressViewer progress_view_;
		fr.AssetBundleUpdator updator_;

		System.Action complete_cb_;
	}
}
