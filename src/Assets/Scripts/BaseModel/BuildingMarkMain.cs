/// <summary>
/// 城中当前选中的建筑 (闪烁标记)
/// </summary>
public static class BuildingMarkMain
{
	static BuildingModel m_selected = null;

	/// <summary>
	/// Keeps at most one model marked: the old one is unmarked before the new one is marked, and
	/// null only clears the mark.
	/// </summary>
	public static void UpdateSelectedBuilding(BuildingModel model)
	{
		if (m_selected == model)
		{
			return;
		}
		if (m_selected != null)
		{
			m_selected.SetBeSelected(false);
		}
		m_selected = model;
		if (m_selected != null)
		{
			m_selected.SetBeSelected(true);
		}
	}
}
