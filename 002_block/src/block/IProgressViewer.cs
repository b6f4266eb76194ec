namespace block {
	/// <summary>
	/// Shows the running update phase and how much of it is done (0 to 1).
	/// </summary>
	public interface IProgressViewer {
		void SetProgressPhase(string phasename);
		void SetProgress(float percent);
	}
}
