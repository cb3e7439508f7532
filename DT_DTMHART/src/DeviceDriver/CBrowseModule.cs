using System;
using Types;
using System.Collections;
using System.Threading;
using DeviceDriverAccess;
using EDDInfrastructure;

namespace DeviceDriver
{
	/// <summary>
	/// This class implements the common browse and read module power which is used in two ways. 
	/// <para></para>
	///  1. A domain spescific menu tree read that populates internal list of IMethodItems
	///  2. A ready all tutorial and navigate procedure.
	/// </summary>
	public partial class CBrowseModule
	{
        #region class constants
        private const int _ciFinishCheckTimeout = 500;
        private const int _ciFinishTimeout      = 25000;
        #endregion

        #region class data
        private CDeviceDriver   _pDeviceDriver;

        // this array list is used to collect what is observed
        private ArrayList       _alObserveContexts;

// finish check
        private System.Threading.AutoResetEvent _pSignalCheckFinish;

        // AtomicBOOL, needed......
        private int _iExecutedDispose;
        #endregion

        #region Dispose

        public void Dispose()
        {
            // The CompareExchange lets only the first call run the release, even when Dispose is
            // called concurrently or more than once.
            if (System.Threading.Interlocked.CompareExchange(ref _iExecutedDispose, 1, 0) == 0)
            {
                if (Release(true))
                {
                    // Finalization is suppressed only when Release reports success; otherwise the
                    // finalizer can still run.
                    GC.SuppressFinalize(this);
                }
            }
        }
        #endregion

        #region class functions
        /// <summary>
        /// This method registers the observered menu
        /// </summary>
        /// <param name="pAttributeValueBase">the menu</param>
        /// <param name="enAttrFlags">the attribute flags</param>
        /// <param name="enParamFlags">the param flags</param>
        /// <param name="pObserveContext">the observe context</param>
        public void ObserveMenuCallback(IAttributeValueBase pAttributeValueBase, tAttributeFlags enAttrFlags, 
                                           tParamFlags enParamFlags, CObserveContext pObserveContext)
        {
            UpdateMenuTreeLevel((pAttributeValueBase as IAttrValueMenuItems), pObserveContext);
        }

        /// <summary>
        /// This method registeres the observed value (variable)
        /// </summary>
        /// <param name="pAttributeValueBase">the variable</param>
        /// <param name="enAttrFlags">the attribute flags</param>
        /// <param name="enParamFlags">the param flags</param>
        /// <param name="pObserveContext">the observe context</param>
        public void ObserveValueCallback(IAttributeValueBase pAttributeValueBase, tAttributeFlags enAttrFlags, 
                                         tParamFlags enParamFlags, CObserveContext pObserveContext)
        {
            UpdateVariableAttributes(pAttributeValueBase, pObserveContext, enParamFlags);
        }

        #region private class functions
        /// <summary>
        /// This method tests if the menu contains submenus
        /// </summary>
        /// <param name="pAttrValueMenuItems">the menu</param>
        /// <returns>true if any submenu exists</returns>
        private bool AnyRelevantSubstructure(IAttrValueMenuItems pAttrValueMenuItems)
        {
			int i;
			bool bAny = false;
            
            if (pAttrValueMenuItems != null)
            {
				for(i = 0; i < pAttrValueMenuItems.GetItemCount(); i++)
				{
					// Only menu references and collections count as substructure; plain variables
					// do not.
					if (pAttrValueMenuItems.GetItemAttribute_Kind((ushort)i) == eTLOKind.TLO_MENU_REF ||
						pAttrValueMenuItems.GetItemAttribute_Kind((ushort)i) == eTLOKind.TLO_COLLECTION)
					{
						bAny = true;
						break;
					}
				}
            }
            return bAny;
        }

        /// <summary>
        /// This tests a finish condition. The condition is given if all handling attributes in all
        /// observe contexts are true besides the structure not loaded flag.
        /// </summary>
        /// <returns>true if finish condition indicates done</returns>
        private bool CheckFinishCondition()
        {
            CObserveContext	pObserveContext = null;
            bool			bResultAll = false;
			CAttrValueHandling pAttrValueHandling = null;

            System.Collections.IEnumerator myEnumerator = null;

			// Critical region, locking list of observe contexts necessary containing all dynamic attributes 'handling', 'value' and 'refreshable'

			// enter critical region
			Monitor.Enter(_alObserveContexts.SyncRoot);

			try
			{
				bResultAll = true;

				eHandling enHandling = eHandling.Read;
				myEnumerator = _alObserveContexts.GetEnumerator();
				while (myEnumerator.MoveNext())
				{
					pObserveContext = myEnumerator.Current as CObserveContext;
					if (pObserveContext != null)
					{
						// A context with no value yet means the data has not arrived, so the whole
						// check reports not finished.
						if (pObserveContext.GetAttributeValueBase() == null)
						{
							bResultAll = false;
							break;
						}
						if (pObserveContext.GetTLOKind() == eTLOKind.eTLO_Variable)
						{
							// The handling attribute's value is remembered for the value
							// attribute entries that follow in the list. This relies on the
							// list order.
							if (pObserveContext.GetTLOAttributeIdx() == (short)eTLOAttributes.attrHandling)
							{
								pAttrValueHandling = (pObserveContext.GetAttributeValueBase() as CAttrValueHandling);

								CAssertion.Assert(pAttrValueHandling != null);

								enHandling = pAttrValueHandling.GetValue();
							}
							else if (pObserveContext.GetTLOAttributeIdx() == (short)eTLOAttributes.attrValue)
							{
								if ((enHandling & eHandling.Read) != 0)
								{
									// A readable variable counts as finished only when it is
									// no longer flagged as structure not loaded.
									if (((int)pObserveContext.GetParamFlags() & (int)tParamFlags.ParamFlags_STRUCT_NOT_LOADED) != 0)
									{
										bResultAll = false;
										break;
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				// Hint: make sure we release the lock in any exceptions scenario.

				// leave critical region
				Monitor.Exit(_alObserveContexts.SyncRoot);
			}
            return bResultAll;
        }
        #endregion

        #endregion
	}
}
