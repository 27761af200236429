using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.Automation;
using torneTec.Visualization.PropertyGrid;
using torneTec.Common.Automation;
using torneTec.Common.Types.Automation;
using System.Collections;

namespace torneTec.PlatformObjects.ME
{
    /// <summary>
    /// This class is used by the <see cref="PlatformPropertyGrid"/> to show the OverlayElements
    /// of the target in the PropertyGrid
    /// for COM only
    /// </summary>

    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmGSIOverlayElements))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_OverlayElements", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
    public class PmGSIOverlayElements : IPmGSIOverlayElements, IPropertyGridBaseList, INotifyListChanged
    {
      
        private List<PmGSIOverlayElement> m_OverlayElementCollection;
        private EventHandler m_OverlayListChanged;
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// CTOR
        /// </summary>
        public PmGSIOverlayElements()
        {
            m_OverlayElementCollection = new List<PmGSIOverlayElement>();
        }

        /// <summary>
        /// Method for adding a OverlayElement to collection
        /// </summary>
        public void AddOverlayElement(PmGSIOverlayElement OverlayElement)
        {
            // Null and duplicate elements are accepted without checks; the list keeps insertion
            // order, which sets each element's index.
            m_OverlayElementCollection.Add(OverlayElement);
        }

        /// <summary>
        /// Method for getting a OverlayElement with defined index
        /// </summary>
        public PmGSIOverlayElement GetOverlayElement(int OverlayElementIndex)
        {
            // Any index outside 0 to Count-1, including a negative one, yields null instead of
            // throwing.
            if (0 <= OverlayElementIndex && m_OverlayElementCollection.Count > OverlayElementIndex)
            {
                return m_OverlayElementCollection[OverlayElementIndex];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// method for deleting all OverlayElements from OverlayElementIndex on
        /// </summary>
        public void DeleteOverlayElementsFrom(int OverlayElementIndex)
        {
            // An out-of-range index leaves the list untouched, so deleting from Count or beyond is
            // a no-op.
            if (0 <= OverlayElementIndex && m_OverlayElementCollection.Count > OverlayElementIndex)
            {
                // Removes the tail from the index to the end, e.g. Count 5 and index 2 give range
                // 3, removing items 2, 3 and 4.
                int range = m_OverlayElementCollection.Count - OverlayElementIndex;
                m_OverlayElementCollection.RemoveRange(OverlayElementIndex, range);
            }
        }



        /// <summary>
        /// method for notifying the PropertyGrid that its display must be updated
        /// </summary>
        public void UpdateXGridList()
        {
            // The list is not refreshed automatically on add or delete; callers must invoke this
            // after changing the collection.
            if (m_OverlayListChanged != null)
            {
                m_OverlayListChanged(this, new EventArgs());
            }
        }



        /// <summary>
        /// Used to emit an event when the list of overlay elements has changed.
        /// </summary>
        public event EventHandler ListChanged
        {
            add { m_OverlayListChanged += value; }
            remove { m_OverlayListChanged -= value; }
        }

        /// <summary>
        /// Property Count needed by the automation and the propertygrid
        /// </summary>
        public int Count
        {
            get 
            {
                return m_OverlayElementCollection.Count;
            }
        }

        /// <summary>
        /// Method GetEnumerator needed by the automation and the propertygrid
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            // The list enumerator is wrapped so clients get a GenericEnumeratorWrapper instead of
            // the raw List enumerator.
            return new GenericEnumeratorWrapper(m_OverlayElementCollection.GetEnumerator());
        }
        /// <summary>
        /// Method Item needed by the automation and the propertygrid
        /// </summary>
        public PmGSIOverlayElement Item(object Index)
        {
            
            int index = 0;
            try
            {
                // Convert.ChangeType lets automation clients pass any numeric or numeric-string
                // index, e.g. a COM VARIANT holding a short or a double 2.0 becomes 2. A failed
                // cast surfaces as ArgumentException, the same error as an out-of-range index.
                index = (int) Convert.ChangeType(Index, typeof(int));
            }
            catch (InvalidCastException)
            {
                throw new ArgumentException();
            }

            // Unlike GetOverlayElement, an out-of-range index throws here instead of returning
            // null, so automation clients receive an error rather than an empty object.
            if ((index >= 0) && (m_OverlayElementCollection.Count > index))
            {
                return m_OverlayElementCollection[index];
            }
            else
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Gets the number of overlay elements
        /// </summary>
        int IPmGSIOverlayElements.Count
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // Off the STA thread, the call is re-dispatched through the explicit interface
                    // member so the re-entry lands in the else branch on the right thread and runs
                    // under the automation flag.
                    return m_STAInvoker.Call<int>(new STAInvoker.STACallWrapper<int>(() => ((IPmGSIOverlayElements)this).Count));
                }
                else
                {
                    // The flag is held only while the count is read; the using block clears it
                    // again even if the read throws.
                    using (new AutomationFlag(true))
                    {
                        return Count;
                    }
                }

            }
        }


        /// <summary>
        /// Returns an automated enumerator
        /// </summary>
        IEnumerator IPmGSIOverlayElements.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The enumerator is created on the STA thread; the wrapper it returns is then
                // handed back to the calling thread.
                return m_STAInvoker.Call<IEnumerator>(new STAInvoker.STACallWrapper<IEnumerator>(((IPmGSIOverlayElements)this).GetEnumerator));
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return GetEnumerator();
                }
            }

        }

        /// <summary>
        /// Returns an OverlayElement for an index
        /// </summary>
        IPmGSIOverlayElement IPmGSIOverlayElements.Item(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The index is carried across the thread hop as a separate argument rather than
                // captured in a closure.
                return m_STAInvoker.Call<IPmGSIOverlayElement, object>(new STAInvoker.STACallWrapper<IPmGSIOverlayElement, object>(((IPmGSIOverlayElements)this).Item), Index);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return Item(Index);
                }
            }

        }

        #region IPropertyGridBaseList Members

        int IPropertyGridBaseList.Count
        {
            get { return this.Count; }
        }

        object IPropertyGridBaseList.Item(int Index)
        {
            // Goes through the public Item, so an out-of-range index from the grid throws
            // ArgumentException.
            return this.Item(Index);
        }

        Type IPropertyGridBaseList.ListItemType
        {
            get { return typeof(PmGSIOverlayElement); }
        }

        #endregion
    }
}
