using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;
using DeviceDriverAccess;
using CoDIA.Infrastructure.DesignByContract;

namespace DeviceDriver
{
    #region CDataStorage

    /// <summary>
    /// Storage object of an attribute, its observers and its references.
    /// </summary>
    public partial class CDataStorage
    {
        /// <summary>
        /// To avoid double calling the dispose function
        /// </summary>
        private int _iExecutedDispose;
        /// <summary>
        /// The name of the Attribute
        /// </summary>
        private string _strAttrName;
        /// <summary>
        /// A hash table to store the online observers.
        /// </summary>
        /// <remarks>
        /// Key:   observer ID<BR>
        /// Value: IOnObserverChange
        /// </remarks>
        private Hashtable _htObserverCallbacksOnline;
        /// <summary>
        /// A hash table to store the offline observers.
        /// </summary>
        /// <remarks>
        /// Key:   observer ID<BR>
        /// Value: IOnObserverChange
        /// </remarks>
        private Hashtable _htObserverCallbacksOffline;
        /// <summary>
        /// Contains all reference objects that are not visible for the customer 
        /// but are referenced by an other attribute
        /// </summary>
        /// <remarks>
        /// The referenced object can be referenced by more than one other attribute.
        /// It can also include atributes of type variable, pointer or direct reference.
        /// </remarks>
        private ArrayList _alComplexReferences;
        /// <summary>
        /// Holds all references to set value callbacks
        /// </summary>
        /// <remarks>
        /// IPreSetValue, IOnSetValue, IPostSetValue
        /// </remarks>
        private ArrayList _alSetValueCallbacks;
        /// <summary>
        /// Holds all dynamic dependent variables
        /// </summary>
        private ArrayList _SubscribedDynamicDependentVariables;
        /// <summary>
        /// To check if the subscribing to dynamic variables has been done.
        /// </summary>
        private int _SubscribedDynamicDependentVariablesReferenceCount;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pstrAttrName">The name of the attribute</param>
        public CDataStorage(string pstrAttrName)
        {
            // Zero means not disposed. Dispose switches it to 1 exactly once.
            _iExecutedDispose = 0;
            _strAttrName = pstrAttrName;
            _htObserverCallbacksOnline = new Hashtable();
            _htObserverCallbacksOffline = new Hashtable();
            _alComplexReferences = new ArrayList();
            _alSetValueCallbacks = new ArrayList();
            // Initialize for dynamic variables
            _SubscribedDynamicDependentVariables = null;
            // Starts at zero with a null list. A caller must assign
            // SubscribedDynamicDependentVariables before using it.
            _SubscribedDynamicDependentVariablesReferenceCount = 0;
        }
        /// <summary>
        /// Releases the resources of the storage object. Only the first call has an effect.
        /// </summary>
        public void Dispose()
        {
            // Try to set the value of _iExecutedDispose from 0 to 1. Apply only, if it has not been changed to 1 by another thread.
            if (System.Threading.Interlocked.CompareExchange(ref _iExecutedDispose, 1, 0) == 0 && Release(true))
            {
                // Finalization is suppressed only when this call won the 0 to 1 exchange and
                // Release returned true.
                GC.SuppressFinalize(this);
            }
        }
        /// <summary>
        /// Checks if the object has been disposed
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsDisposed()
        {
            // Becomes true as soon as Dispose wins the exchange, even when Release then returns
            // false.
            return _iExecutedDispose != 0 ? true : false;
        }
        /// <summary>
        /// Get the name of the attribute
        /// </summary>
        /// <returns>The attribute name</returns>
        public virtual string GetAttrName()
        {
            return _strAttrName;
        }
        /// <summary>
        /// Add an object to the list of complex objects
        /// </summary>
        /// <param name="pStorageObject"></param>
        public void AddReference(CDataStorage pStorageObject)
        {
            // The duplicate check keeps each storage object in the list at most once, so repeated
            // registration from both directions is harmless.
            if (!_alComplexReferences.Contains(pStorageObject))
                _alComplexReferences.Add(pStorageObject);
        }
        /// <summary>
        /// Removes the given complex object from the list of complex objects.
        /// </summary>
        /// <param name="pStorageObject"></param>
        public void RemoveReference(CDataStorage pStorageObject)
        {
            // Removing something that is not present has no effect.
            if (_alComplexReferences.Contains(pStorageObject))
                _alComplexReferences.Remove(pStorageObject);
        }
        /// <summary>
        /// Get all complex objects
        /// </summary>
        /// <returns></returns>
        public ArrayList GetReferences()
        {
            // Returns the live list rather than a copy. Callers that enumerate it should lock it
            // the way ExecuteAllReferencedSingleBitsSetValueCallbacks does.
            return _alComplexReferences;
        }
        /// <summary>
        /// Gets the label of the attribute.
        /// </summary>
        /// <param name="strLabel"></param>
        /// <returns></returns>
        public unsafe virtual int Label(std.ar* strLabel)
        {
            // Returning 1 signals that there is no label, and strLabel is not touched. Subclasses
            // override this.
            return 1;	// no label !!!!!
        }
        /// <summary>
        /// Gets the help of the attribute.
        /// </summary>
        /// <param name="strHelp"></param>
        /// <returns></returns>
        public unsafe virtual int Help(std.ar* strHelp)
        {
            // Returning 1 signals that there is no help text, and strHelp is not touched.
            return 1;	// no help !!!!!
        }

        /// <summary>
        /// Returns if the  storage objects holds a complex reference.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsComplex()
        {
            return false;
        }
        /// <summary>
        /// Gets or sets the list of subscribed dynamic dependent variables
        /// </summary>
        public ArrayList SubscribedDynamicDependentVariables
        {
            get
            {
                return _SubscribedDynamicDependentVariables;
            }
            set
            {
                _SubscribedDynamicDependentVariables = value;
            }
        }
        /// <summary>
        /// Gets or sets the variable to determine if the device has subsribed it dynamic variables
        /// </summary>
        public int SubscribedDynamicDependentVariablesReferenceCount
        {
            get
            {
                return _SubscribedDynamicDependentVariablesReferenceCount;
            }
            set
            {
                _SubscribedDynamicDependentVariablesReferenceCount = value;
            }
        }
        /// <summary>
        /// Executes the online setvalue callbacks of all referenced single bits.
        /// </summary>
        /// <param name="pAttributeObject"></param>
        /// <param name="entParamFlags"></param>
        /// <param name="shId"></param>
        /// <param name="enOnOffline"></param>
        public void ExecuteAllReferencedSingleBitsSetValueCallbacks(Types.IAttributeValueBase pAttributeObject, Types.tParamFlags entParamFlags, int shId, Types.eOnOfflineIdx enOnOffline)
        {
            CComplexReference pComplexReference = null;

            // Avoid inserting or removing callbacks while enumerating
            Monitor.Enter(_alComplexReferences);
            try
            {
                for (int iComplexIndex = 0; iComplexIndex < _alComplexReferences.Count; iComplexIndex++)
                {
                    // Entries that are not CComplexReference cast to null and are skipped.
                    pComplexReference = _alComplexReferences[iComplexIndex] as CComplexReference;
                    if (pComplexReference != null && pComplexReference.IsSingleBitReference())
                    {
                        // The online index is always passed, whatever enOnOffline holds.
                        pComplexReference.ExecuteAllSetValueCallbacks(pAttributeObject, entParamFlags, shId, Types.eOnOfflineIdx.enOnline);
                    }
                }
            }
            finally
            {
                Monitor.Exit(_alComplexReferences);
            }
        }
        /// <summary>
        /// Method to correct written values (e.g empty string is on server no empty string)
        /// </summary>
        public virtual object GetCorrectedWriteValue(object originalValue, Types.eOnOfflineIdx enOnOffline)
        {
            // The base returns the value unchanged. Subclasses override this to adjust values
            // before writing.
            return originalValue;
        }
        /// <summary>
        /// Checks if the given storage object has a setvalue callback or references one, which has it
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool HasSetValueCallbacks()
        {
            // First check the object itself
            bool bHasSetValueCallbacks = _alSetValueCallbacks.Count > 0;

            // If we have not found it yet, go on checking down the reference tree to the last leaf
            for (int iComplexIndex = 0;
                 iComplexIndex < _alComplexReferences.Count && !bHasSetValueCallbacks;
                 iComplexIndex++)
            {
                // Get the current object
                CDataStorage pDataStorage = _alComplexReferences[iComplexIndex] as CDataStorage;

                // If any child has a setvalue callback break
                bHasSetValueCallbacks |= pDataStorage.HasSetValueCallbacks();
            }

            // Recursion stops at the first hit. An object with no references and no callbacks
            // yields false.
            return bHasSetValueCallbacks;
        }
    }
    #endregion
}
