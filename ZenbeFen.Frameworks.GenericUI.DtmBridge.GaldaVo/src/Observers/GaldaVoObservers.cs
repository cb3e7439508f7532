/*
 * Turns values from SDK attribute observers into UI entity values: an array of grid vectors and an
 * image. SdkGridVectorsObserver registers a parse method that turns native grid vectors into
 * EddVector objects. Variable references become EddVariables, and shortlist enum references become
 * label observers that are shared by name. When those label observers or the variables change, the
 * observer goes back through its base value path and the parse method runs again. Vectors that are
 * not kept are released, and only newly adopted vectors are initialized. SdkImageDataObserver
 * decodes base64 raw image data into an Image.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Runtime.CompilerServices;

using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Observers;

using CoDIA.Infrastructure.DesignByContract;

using SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers
{
	#region Vectors observer
	/// <summary>
	/// <para>
	/// 'Grid vectors' observer.
	/// </para>
	/// </summary>
	public class SdkGridVectorsObserver : SdkObserver
	{
		#region Private classes

		/// <summary>
		/// Wraps a shortlist observer whose value becomes the label of grid vectors. It keeps the
		/// vectors it labels and re-raises every base value change as LabelChanged.
		/// </summary>
		private class EddVectorLabelObserver : EddLabelObserver
		{
			/// <summary>
			/// Vectors currently labeled by this observer. The field is null after Dispose, and
			/// from then on add, remove and lookup do nothing and the count reads 0.
			/// </summary>
			private ArrayList _LinkedVectors;

			private EventHandler _LabelChanged;

			public EddVectorLabelObserver(IObserver concreteObserver) : base(concreteObserver)
			{
				this._LinkedVectors = new ArrayList();

				// Dispose unsubscribes with a new delegate of the same target and method, which
				// removes this subscription.
				base.ValueChanged += new EventHandler(this.OnBaseValueChanged);
			}

			public event EventHandler LabelChanged
			{
				// Synchronized instance accessors lock on this instance while combining or
				// removing the delegate.
				[MethodImpl(MethodImplOptions.Synchronized)]
				add
				{
					this._LabelChanged += value;
				}
				[MethodImpl(MethodImplOptions.Synchronized)]
				remove
				{
					this._LabelChanged -= value;
				}
			}

			/// <summary>
			/// Duplicates are ignored, so a vector is linked at most once and one RemoveVectorLink
			/// fully unlinks it.
			/// </summary>
			public void AddVectorLink(EddVector vector)
			{
				if (this._LinkedVectors != null && !this._LinkedVectors.Contains(vector))
				{
					this._LinkedVectors.Add(vector);
				}
			}

			public void RemoveVectorLink(EddVector vector)
			{
				if (this._LinkedVectors != null && this._LinkedVectors.Contains(vector))
				{
					this._LinkedVectors.Remove(vector);
				}
			}

			/// <summary>
			/// Returns the stored linked instance that the list's equality lookup matches, not the
			/// argument itself. Returns null if there is no match or the argument is null.
			/// </summary>
			public EddVector GetVectorLink(IEddVector vector)
			{
				EddVector result = null;

				if (this._LinkedVectors != null && vector != null)
				{
					int iIndex = this._LinkedVectors.IndexOf(vector);
					if (iIndex != -1)
					{
						result = this._LinkedVectors[iIndex] as EddVector;
					}
				}

				return result;
			}

			public int VectorLinksCount
			{
				get
				{
					if (this._LinkedVectors == null)
					{
						return 0;
					}
					return this._LinkedVectors.Count;
				}
			}

			/// <summary>
			/// Clears subscribers and links before base disposal, so later lookups return null and
			/// VectorLinksCount reads 0.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					this._LabelChanged = null;
					base.ValueChanged -= new EventHandler(this.OnBaseValueChanged);
					this._LinkedVectors = null;
				}
				base.Dispose(disposing);
			}

			private void OnBaseValueChanged(object sender, EventArgs e)
			{
				// Copying the delegate to a local keeps a concurrent remove between the null check
				// and the call from invoking null.
				EventHandler handler = this._LabelChanged;
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Same pattern as the vector label observer, but for shortlist references that stand in
		/// for a single vector item. Linked items mirror this observer's Value.
		/// </summary>
		private class EddVectorItemLabelObserver : EddLabelObserver
		{
			private ArrayList _LinkedItems;

			private EventHandler _LabelChanged;

			public EddVectorItemLabelObserver(IObserver concreteObserver) : base(concreteObserver)
			{
				this._LinkedItems = new ArrayList();

				base.ValueChanged += new EventHandler(this.OnBaseValueChanged);
			}

			public event EventHandler LabelChanged
			{
				[MethodImpl(MethodImplOptions.Synchronized)]
				add
				{
					this._LabelChanged += value;
				}
				[MethodImpl(MethodImplOptions.Synchronized)]
				remove
				{
					this._LabelChanged -= value;
				}
			}

			public void AddVectorItemLink(EddVectorItem vectorItem)
			{
				if (this._LinkedItems != null && !this._LinkedItems.Contains(vectorItem))
				{
					this._LinkedItems.Add(vectorItem);
				}
			}

			public void RemoveVectorItemLink(EddVectorItem vectorItem)
			{
				if (this._LinkedItems != null && this._LinkedItems.Contains(vectorItem))
				{
					this._LinkedItems.Remove(vectorItem);
				}
			}

			public EddVectorItem GetVectorItemLink(IEddVectorItem vectorItem)
			{
				EddVectorItem result = null;

				if (this._LinkedItems != null && vectorItem != null)
				{
					int iIndex = this._LinkedItems.IndexOf(vectorItem);
					if (iIndex != -1)
					{
						result = this._LinkedItems[iIndex] as EddVectorItem;
					}
				}

				return result;
			}

			public int VectorItemLinksCount
			{
				get
				{
					if (this._LinkedItems == null)
					{
						return 0;
					}
					return this._LinkedItems.Count;
				}
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					this._LabelChanged = null;
					base.ValueChanged -= new EventHandler(this.OnBaseValueChanged);
					this._LinkedItems = null;
				}
				base.Dispose(disposing);
			}

			private void OnBaseValueChanged(object sender, EventArgs e)
			{
				EventHandler handler = this._LabelChanged;
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}
			}

			/// <summary>
			/// Copies this observer's Value into each linked item whose Value differs. Returns true
			/// if at least one item was written; for example, three items with one stale value
			/// gives one write and true.
			/// </summary>
			public bool UpdateItems()
			{
				bool changed = false;
				
				foreach (EddVectorItem link in this._LinkedItems)
				{
					if (!this.Value.Equals(link.Value))
					{
						changed = true;
						link.Value = this.Value;
					}
				}

				return changed;
			}
		}

		#endregion // Private classes
		
		#region Private members

		/// <summary>
		/// Used to reach the observer manager and settings. It is checked for null and disposal
		/// before every use.
		/// </summary>
		private IDtmBridge _DtmBridge;
		/// <summary>
		/// <para>The observers for the grid vectors.</para>
		/// </summary>
		private HybridDictionary _VectorLabelObservers;
		/// <summary>
		/// <para>The observers for the grid vector items.</para>
		/// </summary>
		private HybridDictionary _VectorItemLabelObservers;

		/// <summary>
		/// <para>Represents the parent entity</para>
		/// </summary>
		private IEddEntity _ParentEntity;

		#endregion // Private members

		#region Public constructors

		/// <summary>
		/// parentEntity is required by contract. dtmBridge may be null; then no label observers are
		/// created and object references parse to null, so those items are dropped.
		/// </summary>
		public SdkGridVectorsObserver(IEddEntity parentEntity, ObserverManagerBase manager, ISDKObserver sdkObserver, IEddVector[] initialValue, ISynchronizeInvoke synchronizeInvokeProvider, IDtmBridge dtmBridge)
			: base(manager,
				  enumSDKStdAttributeObserver.sdkobsGridGridCtrl,
				  sdkObserver,
				  initialValue,
				  synchronizeInvokeProvider)
		{
			DbC.RequireParameterNotNull(this, parentEntity);
			this._ParentEntity = parentEntity;

			this._DtmBridge = dtmBridge;

			this._VectorLabelObservers = new HybridDictionary();
			this._VectorItemLabelObservers = new HybridDictionary();

			// From now on every native value received by the base is handed to
			// ParseNativeValueToVectors to produce an IEddVector[].
			base.AssingParseNativeValueMethod(new ParseNativeValueMethod(this.ParseNativeValueToVectors));
		}

		#endregion // Public constructors

		#region Overriden methods

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Releasing the current vectors unlinks them from their label observers and
				// disposes any observer left with no links. This must happen before the dictionary
				// is cleared.
				this.ReleaseVectors((IEddVector[])this.Value);

				#region Releaase vector label observers

				this._VectorLabelObservers = null;

				#endregion // Releaase vector label observers
				
				#region Releaase vector item label observers
				
				if (this._VectorItemLabelObservers != null)
				{
					// Item label observers are not disposed when their link count drops to zero in
					// ReleaseVectors, so they are disposed here explicitly.
					foreach (EddVectorItemLabelObserver observer in this._VectorItemLabelObservers.Values)
					{
						observer.Dispose();
					}
				
					this._VectorItemLabelObservers = null;
				}

				#endregion // Releaase vector item label observers
			}

			base.Dispose(disposing);
		}
		#endregion // Overriden methods

		#region Private methods

		/// <summary>
		/// Handles three kinds of native value: a vector label observer (relabel only), a vector
		/// item label observer (refresh item values), or an Array of native grid vectors (full
		/// reparse and compare). A null native value is ignored.
		/// </summary>
		private void ParseNativeValueToVectors(ParseNativeValueMethodArgs arguments)
		{
			if (arguments.NativeValue != null)
			{
				ArrayList vectors = null;

				try
				{
					// Is it a vector label observer ? In this case only change vector labels, skip ParseDDGridVectors!
					if (arguments.NativeValue is EddVectorLabelObserver)
					{
						EddVectorLabelObserver observer = (EddVectorLabelObserver)arguments.NativeValue;
						IEddVector[] current = (IEddVector[])arguments.Value;
						// The shallow clone gives a distinct array to assign back. The EddVector
						// objects themselves are shared and are relabeled in place.
						current = (IEddVector[])current.Clone();

						bool changed = false;
						
						foreach (IEddVector vector in current)
						{
							// Example: two vectors linked with label "A" and observer value "B"
							// means both are relabeled, changed becomes true, and the cloned array
							// is assigned.
							EddVector link = observer.GetVectorLink(vector);
							if (link != null 
								&& !String.Equals(link.Label, observer.Value))
							{
								link.SetLabel(observer.Value);
								changed = true;
							}
						}

						if (changed)
						{
							arguments.Value = current;
						}
					}
					// Is it vector item label observer?
					else if (arguments.NativeValue is EddVectorItemLabelObserver)
					{
						EddVectorItemLabelObserver observer = (EddVectorItemLabelObserver)arguments.NativeValue;
						
						// Items were updated in place, so the same array is assigned back to the
						// value.
						if (observer.UpdateItems())
						{
							arguments.Value = arguments.Value;
						}
					}
					else
					{
						// Any other native value must be an Array; otherwise the contract fails,
						// which the catch below reports.
						DbC.Require(this, arguments.NativeValue is Array, "The native value isn't an Array.");

						Array grid = null;
						// Clones under the array's SyncRoot so that enumeration works on a
						// snapshot.
						lock (((Array)arguments.NativeValue).SyncRoot)
						{
							grid = ((Array)arguments.NativeValue).Clone() as Array;
						}
						
						vectors = new ArrayList();

						foreach (ISDKDDGridVector nativeVector in grid)
						{
							// Null entries are skipped, so the result can hold fewer vectors than
							// the native array.
							if (nativeVector != null)
							{
								ArrayList vectorItems = new ArrayList();
								for (int iV = 0; iV < nativeVector.Count; iV++)
								{
									#region Parse vector value
									// parse the value
									object value = this.ParseVectorItem(nativeVector.GetItem(iV));
									// Items that parse to null are dropped, for example a
									// reference while the bridge is disposed, so a vector can hold
									// fewer items than nativeVector.Count.
									if (value != null)
									{
										EddVectorItem item = new EddVectorItem();

										// A variable reference becomes the item's Variable. An
										// item label observer links the item and copies its
										// current value. Anything else is stored as the plain
										// value.
										if (value is IEddVariable)
										{
											item.Variable = (IEddVariable)value;
										}
										else if (value is EddVectorItemLabelObserver)
										{
											EddVectorItemLabelObserver observer = (EddVectorItemLabelObserver)value;
											observer.AddVectorItemLink(item);
											item.Value = observer.Value;
										}
										else
										{
											item.Value = value;
										}
										
										vectorItems.Add(item);
									}
									#endregion // Parse vector value
								}
								
								// The label starts empty and is only set from a vector label
								// observer.
								EddVector vector = new EddVector(String.Empty, (IEddVectorItem[])vectorItems.ToArray(typeof(IEddVectorItem)));
								
								// vector label observer
								#region Handle vector label observer
								if (nativeVector.Description != null 
									&& nativeVector.Description.Type == enumSDKDDObjectType.SDK_DD_OBJECT_BUILTIN_ENUM
									&& !GuiHelper.IsNullOrEmptyString(nativeVector.Description.Name))
								{
									// Label observers are shared per description name. A second
									// vector with the same name reuses the existing observer and
									// takes its current value as its label.
									vector.LabelObserverName = nativeVector.Description.Name;
									EddVectorLabelObserver observer = this._VectorLabelObservers[vector.LabelObserverName] as EddVectorLabelObserver;
									if (observer != null)
									{
										vector.SetLabel(observer.Value);
										observer.AddVectorLink(vector);
									}
									else if (this._DtmBridge != null && !((IDisposedProperty)this._DtmBridge).IsDisposed)
									{
										// Creates an observer on the CMM_ATTR_DD_ENUMSHORTLIST
										// attribute of the named object, with an empty initial
										// value.
										SdkObserverManager manager = this._DtmBridge.ObserverManager as SdkObserverManager;
										if (manager != null)
										{
											SdkObjectObserver sdkValuesObserver
												= manager.GetSdkObjectObserver(vector.LabelObserverName, this._DtmBridge.GuiConfiguration.DtmSettings.RootMenuAccess);
											ISDKObserver valuesObserver = manager.GetSdkAttributeObserver(sdkValuesObserver, enumSDKStdAttributeObserver.CMM_ATTR_DD_ENUMSHORTLIST);
											SdkObserver baseObserver = new SdkObserver(manager,
																						enumSDKStdAttributeObserver.CMM_ATTR_DD_ENUMSHORTLIST,
																						valuesObserver,
																						String.Empty,
																						manager.SynchronizeInvokeProvider);
											observer = new EddVectorLabelObserver(baseObserver);
											this._VectorLabelObservers[vector.LabelObserverName] = observer;
											observer.AddVectorLink(vector);

											// Subscribing before Enabled is set lets changes after
											// enabling reach OnVectorLabelObserverValueChanged.
											observer.LabelChanged += new EventHandler(this.OnVectorLabelObserverValueChanged);
										
											observer.Enabled = true;
										}
									}
								}
								#endregion // Handle vector label observer

								vectors.Add(vector);
							}
						}

						IEddVector[] newValue = (IEddVector[])vectors.ToArray(typeof(IEddVector));
						IEddVector[] oldValue = (IEddVector[])arguments.Value;

						// Now really compare oldValue to newValue
						if (oldValue.Length != newValue.Length)
						{
							// A length change always adopts the new array.
							arguments.Value = newValue;
						}
						else
						{
							for (int iI = 0; iI < oldValue.Length; iI++)
							{
								// Compares element by element; the first mismatch adopts the new
								// array. Example: old [v1,v2] and new [v1,v2'] with v2' different
								// gives the new value. If all elements are equal, the old array
								// stays.
								if (!EddVector.Equals(oldValue[iI], newValue[iI]))
								{
									arguments.Value = newValue;
									break;
								}
							}
						}

						// Release changed vectors
						IEddVector[] toRelease = arguments.ValueChanged ? oldValue : newValue;

						// Whichever array is not kept is released: the old vectors if the value
						// changed, otherwise the freshly parsed duplicates. This keeps label
						// observer link counts matching the vectors actually held.
						this.ReleaseVectors(toRelease);

						if (arguments.ValueChanged)
						{
							// Only adopted vectors get variable subscriptions and initialization.
							this.InitializeVectors(newValue);
						}
					}
				}
				catch (Exception ex)
				{
					// release new vectors, they have NOT been allocated yet!
					this.ReleaseVectors(vectors);
					
					// Before this, the catch releases the partially built list. That list is null
					// if the failure came before it was created, and ReleaseVectors ignores null.
					DbC.Fail(this, "Failed to parse grid vectors.", ex);
				}
			}
		}

		/// <summary>
		/// Releases each vector and its items. The vector is unlinked from its label observer by
		/// LabelObserverName, and the observer is removed and disposed at zero links. Each
		/// EddVectorItem is released and unlinked from every item label observer. Item observers
		/// stay registered even with zero links.
		/// </summary>
		private void ReleaseVectors(ICollection vectors)
		{
			if (vectors != null)
			{
				foreach (IEddVector bVector in vectors)
				{
					#region Release label observers
					if (this._VectorLabelObservers != null)
					{
						EddVector vector = bVector as EddVector;
						if (vector != null)
						{
							EddVectorLabelObserver observer = this._VectorLabelObservers[vector.LabelObserverName] as EddVectorLabelObserver;
							if (observer != null)
							{
								observer.RemoveVectorLink(vector);
								if (observer.VectorLinksCount == 0)
								{
									this._VectorLabelObservers.Remove(vector.LabelObserverName);
									observer.Dispose();
								}
							}
						}
					}
					#endregion // Release label observers

					foreach (IEddVectorItem bItem in bVector.Items)
					{
						if (bItem is EddVectorItem)
						{
							((EddVectorItem)bItem).Release();

							if (this._VectorItemLabelObservers != null)
							{
								foreach (EddVectorItemLabelObserver itemObserver in this._VectorItemLabelObservers.Values)
								{
									itemObserver.RemoveVectorItemLink((EddVectorItem)bItem);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only items holding an EddVariable are wired up; other items are skipped.
		/// </summary>
		private void InitializeVectors(ICollection vectors)
		{
			// Initialize variables. Needed for detecting variable's changes
			if (vectors != null)
			{
				foreach (IEddVector bVector in vectors)
				{
					foreach (IEddVectorItem bItem in bVector.Items)
					{
						EddVariable variable = (bItem is EddVectorItem) ? (((EddVectorItem)bItem).Variable as EddVariable) : null;
						if (variable != null)
						{
							variable.ValidityChanged += this.OnVectorItemChanged;
							variable.HandlingChanged += this.OnVectorItemChanged;
							variable.VariableValueChanged += this.OnVectorItemChanged;
							variable.DisplayFormatChanged += this.OnVectorItemChanged;
							variable.EnumItemsChanged += this.OnVectorItemChanged;
							variable.VariableValueTypeCodeChanged += this.OnVectorItemChanged;
							variable.StateMachine.ParallelStatesChanged += this.OnVectorItemChanged;
			
							// Subscriptions are made before Initialize, so a change raised during
							// initialization is not missed.
							variable.Initialize(this._DtmBridge);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Values other than object references pass through unchanged. A named variable reference
		/// becomes a new EddVariable with the parent entity as grid, which is null if the parent is
		/// not an EddGrid. A named builtin enum reference becomes a shared item label observer.
		/// Everything else, including an unavailable bridge, gives null.
		/// </summary>
		private object ParseVectorItem(object item)
		{
			if (item is ISDKDDObjectReference)
			{
				// bridge still active?
				if (this._DtmBridge != null && !((IDisposedProperty)this._DtmBridge).IsDisposed)
				{
					ISDKDDObjectReference resultVectorItem = (ISDKDDObjectReference)item;
					if (!GuiHelper.IsNullOrEmptyString(resultVectorItem.Name))
					{
						if (resultVectorItem.Type == enumSDKDDObjectType.SDK_DD_OBJECT_REF_VAR_NAME)
						{
							EddVariable resultVariable
								= new EddVariable(new EddEntityRef(resultVectorItem.Name, EddEntityType.Variable), this._ParentEntity as EddGrid);

							return resultVariable;
						}
						else if (resultVectorItem.Type == enumSDKDDObjectType.SDK_DD_OBJECT_BUILTIN_ENUM)
						{
							//
							// A special kind of 'Vector' is recognized which written as
							// a shortlist reference (the same that has the 'Vector' as DATA).
							//
							// This Vector represents a pre-defined list of variables and
							// therewith constitutes a merely reference to a specified
							// group of variables.
							//
							EddVectorItemLabelObserver observer = this._VectorItemLabelObservers[resultVectorItem.Name] as EddVectorItemLabelObserver;
							// An observer is created only once per name. Without a usable bridge
							// or manager, the dictionary miss leaves it null and the item is
							// dropped.
							if (observer == null && this._DtmBridge != null && !((IDisposedProperty)this._DtmBridge).IsDisposed)
							{
								SdkObserverManager manager = this._DtmBridge.ObserverManager as SdkObserverManager;
								if (manager != null)
								{
									SdkObjectObserver sdkValuesObserver
										= manager.GetSdkObjectObserver(resultVectorItem.Name, this._DtmBridge.GuiConfiguration.DtmSettings.RootMenuAccess);
									ISDKObserver valuesObserver = manager.GetSdkAttributeObserver(sdkValuesObserver, enumSDKStdAttributeObserver.CMM_ATTR_DD_ENUMSHORTLIST);
									SdkObserver baseObserver = new SdkObserver(manager,
																				enumSDKStdAttributeObserver.CMM_ATTR_DD_ENUMSHORTLIST,
																				valuesObserver,
																				String.Empty,
																				manager.SynchronizeInvokeProvider);

									observer = new EddVectorItemLabelObserver(baseObserver);
									this._VectorItemLabelObservers[resultVectorItem.Name] = observer;

									observer.LabelChanged += new EventHandler(this.OnVectorItemLabelObserverValueChanged);

									observer.Enabled = true;
								}
							}

							return observer;
						}
					}
				}

				return null;
			}
			else
			{
				return item;
			}
		}
		
		/// <summary>
		/// <para>
		/// Performs handling if any of the vector items changed.
		/// In this case the whole vector observer will be changed.
		/// </para>
		/// </summary>
		private void OnVectorItemChanged(object sender, EventArgs e)
		{
			// Only live variables trigger a change, and only while this observer is enabled;
			// events from other senders are ignored.
			IEddVariable variable = sender as IEddVariable;
			IDisposedProperty disposable = sender as IDisposedProperty;

			if (variable != null)
			{
				if (disposable == null || !disposable.IsDisposed)
				{
					if (base.Enabled)
					{
						this.PerformValueChanged();
					}
				}
			}
		}

		private void OnVectorLabelObserverValueChanged(object sender, EventArgs e)
		{
			// Passes the observer itself to the base value path. The parse method then takes the
			// relabel branch instead of a full reparse; disposed observers are ignored.
			EddVectorLabelObserver observer = sender as EddVectorLabelObserver;

			if (observer != null && !observer.IsDisposed)
			{
				base.SetValueInternal(observer);
			}
		}
		
		private void OnVectorItemLabelObserverValueChanged(object sender, EventArgs e)
		{
			// Same as for vector labels, but takes the branch that copies the observer's value
			// into linked items.
			EddVectorItemLabelObserver observer = sender as EddVectorItemLabelObserver;

			if (observer != null && !observer.IsDisposed)
			{
				base.SetValueInternal(observer);
			}
		}

		#endregion // Private methods
	}
	#endregion // Vectors observer

	#region Image observer

	/// <summary>
	/// Exposes the image data attribute as a System.Drawing.Image.
	/// </summary>
	public class SdkImageDataObserver : SdkObserver
	{
		#region Public constructors

		public SdkImageDataObserver(ObserverManagerBase manager, ISDKObserver sdkObserver, object initialValue, ISynchronizeInvoke synchronizeInvokeProvider)
			: base(manager,
				  enumSDKStdAttributeObserver.sdkobsImageData,
				  sdkObserver,
				  initialValue,
				  synchronizeInvokeProvider)
		{
			base.AssingParseNativeValueMethod(new ParseNativeValueMethod(this.ParseNativeValueToImage));
		}

		#endregion // Public constructors

		#region Private methods

		/// <summary>
		/// Native values that are not ISDKDDImageData are ignored. Empty raw data gives a null
		/// image, so a null value stays unassigned. Any non-empty data decodes to a new Image, and
		/// a new object never equals the current one, so the value is replaced on each such update.
		/// Decoding errors are reported through the contract failure.
		/// </summary>
		private void ParseNativeValueToImage(ParseNativeValueMethodArgs arguments)
		{
			if (arguments.NativeValue is ISDKDDImageData)
			{
				try
				{
					Image image = null;
					ISDKDDImageData nativeImage = (ISDKDDImageData)arguments.NativeValue;
					if (!GuiHelper.IsNullOrEmptyString(nativeImage.RawImageData))
					{
						byte[] data = Convert.FromBase64String(nativeImage.RawImageData);
						// Image.FromStream requires the stream to stay open for the image's
						// lifetime; it is not closed here.
						image = System.Drawing.Image.FromStream(new MemoryStream(data));
					}

					if (!Object.ReferenceEquals(arguments.Value as Image, image))
					{
						arguments.Value = image;
					}
				}
				catch (Exception ex)
				{
					DbC.Fail(this, "Failed to parse image data attribute value.", ex);
				}
			}
		}

		#endregion // Private methods
	}

	#endregion // Image observer
}
