using Types;

namespace DeviceDriver
{
	public partial class CBrowseModule
	{
		/// <summary>
		/// Releases every observe context.
		/// </summary>
		private bool Release(bool bDisposing)
		{
			lock (_alObserveContexts.SyncRoot)
			{
				foreach (CObserveContext pObserveContext in _alObserveContexts)
				{
					pObserveContext.Dispose();
				}
				_alObserveContexts.Clear();
			}
			return true;
		}

		/// <summary>
		/// Stores the observed menu in its context and lets the finish check run.
		/// </summary>
		private void UpdateMenuTreeLevel(IAttrValueMenuItems pAttrValueMenuItems, CObserveContext pObserveContext)
		{
			pObserveContext.SetAttributeValueBase(pAttrValueMenuItems, tParamFlags.DEFAULT);
			_pSignalCheckFinish.Set();
		}

		/// <summary>
		/// Stores the observed value in its context and lets the finish check run.
		/// </summary>
		private void UpdateVariableAttributes(IAttributeValueBase pAttributeValueBase, CObserveContext pObserveContext, tParamFlags enParamFlags)
		{
			pObserveContext.SetAttributeValueBase(pAttributeValueBase, enParamFlags);
			_pSignalCheckFinish.Set();
		}
	}
}
