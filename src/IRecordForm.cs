namespace DropTeamEditor
{
	/// <summary>
	/// A form that edits part of the current scenario. Save copies its edits into the scenario and
	/// returns true when the form may close; HandleReload refills it after another scenario opens.
	/// </summary>
	public interface IRecordForm
	{
		bool Save();
		void HandleReload();
	}
}
