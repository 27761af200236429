/*
 * Models a named overlay element with a size, a start address and an assigned flag, for display in
 * a property grid and for COM automation. The Set methods overwrite fields in place and nothing is
 * cached, so the inclusive end address and the hex strings are computed anew on each read. While
 * the element is unassigned, the integer StartAddress and EndAddress throw a COMException, whereas
 * their grid strings are empty. OverlayElementAssignedLED is a one-cell LED built fresh on each
 * read of AssignedForPropertyGrid, green when assigned and gray otherwise. The explicit
 * IPmGSIOverlayElement getters route through an STAInvoker when required, otherwise set the
 * automation flag and read the public properties.
 */
using System;
using System.ComponentModel;

using System.Runtime.InteropServices;

using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.Common.Resources;
using torneTec.PlatformObjects.ME.Resources;
using torneTec.PlatformObjects.UITypeEditors;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;


namespace torneTec.PlatformObjects.ME
{
  /// <summary>
  /// Holds a copy of the assigned flag taken at construction, so an instance does not follow later
  /// SetAssigned calls on the element.
  /// </summary>
  public class OverlayElementAssignedLED : ILedDisplay
  {
      private bool m_Assigned;

      public OverlayElementAssignedLED(bool Assigned)
      {
          m_Assigned = Assigned;
      }

      /// <summary>
      /// One cell only; GetColor and GetString ignore their index, so any index gets the same color
      /// and empty text.
      /// </summary>
      public int Count
      {
        get { return 1; }
      }

      public CellAlignment CellAlignment
      {
        get { return CellAlignment.MiddleLeft; }
      }

      public ImageTextRelation ImageTextRelation
      {
        get { return ImageTextRelation.BeforeText; }
      }

      public System.Drawing.Color GetColor(int index)
      {
        if (m_Assigned)
        {
          return System.Drawing.Color.Green;
        }
        else
        {
          return System.Drawing.Color.Gray;
        }
      }

      public string GetString(int index)
      {
        // Empty text leaves only the LED glyph in the cell.
        return "";
      }

  }

  /// <summary>
  /// Wrapper for Overlay-handling in PmGSIOverlayManagement
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [ComDefaultInterfaceAttribute(typeof(IPmGSIOverlayElement))]
  public class PmGSIOverlayElement : IPmGSIOverlayElement
  {

    /// <summary>
    /// PmGSIOverlayElement Constructor.
    /// </summary>
    public PmGSIOverlayElement(string Name, int Size, bool Assigned, int StartAddress)
    {
      m_Name = Name;
      m_Size = Size;
      m_Assigned = Assigned;
      m_StartAddress = StartAddress;
    }

    /// <summary>
    /// None of the setters raise a notification; readers see the new value on their next read.
    /// </summary>
    public void SetSize(int Size)
    {
      m_Size = Size;
    }

    public void SetAssigned(bool Assigned)
    {
      m_Assigned = Assigned;
    }

    public void SetStartAddress(int StartAddress)
    {
      m_StartAddress = StartAddress;
    }

    /// <summary>
    /// Inclusive end in int arithmetic: start 0x1000 with size 0x100 gives 0x10FF, and size 0 gives
    /// start minus one.
    /// </summary>
    int CalculateEndAddress()
    {
      return m_StartAddress + m_Size - 1;
    }

    string AddressToHexString(int Address)
    {
      // Pads to eight uppercase hex digits: 4096 becomes "0x00001000", and a negative int prints
      // its two's-complement bits, so -1 becomes "0xFFFFFFFF".
      return String.Format("0x{0:X8}", Address);
    }

    string SizeToHexString(int Size)
    {
      // Decimal first, then unpadded hex, then the localized unit: 256 becomes "256 (0x100)"
      // followed by the unit text.
      return String.Format("{0} (0x{1:X}) {2}",Size, Size, MeResources.IDS_OverlayManagement_OverlayElement_Size_Unit);
    }

    /// <summary>
    /// Returns only the name, so any display that falls back to ToString shows just the name.
    /// </summary>
    public override string ToString()
    {
      return m_Name;
    }


    #region properties

    /// <summary>
    /// The raw values are hidden from the grid; each visible counterpart ending in ForPropertyGrid
    /// formats the same field for display.
    /// </summary>
    [Browsable(false)]
    public string Name
    {
      get
      {
        return m_Name;
      }
    }

    [Browsable(false)]
    public bool Assigned
    {
      get
      {
        return m_Assigned;
      }
    }

    [SortOrder(-2)]
    [LocalizableDescription("IDS_DESCRIPTION_Property_OverlayManagement_OverlayElement_Assigned", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
    [OwnerDrawCell(typeof(OwnerDrawGlyphLedCell))]
    [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_OverlayManagement_OverlayElement_Assigned", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
    [HelpIDAttribute(50368521)]
    public OverlayElementAssignedLED AssignedForPropertyGrid
    {
      get
      {
        // A new LED per read, so the cell reflects m_Assigned at the moment the grid asks.
        return new OverlayElementAssignedLED(m_Assigned);
      }
    }


    [Browsable(false)]
    public int Size
    {
      get
      {
        return m_Size;
      }
    }

    [SortOrder(-3)]
    [LocalizableDescription("IDS_DESCRIPTION_Property_OverlayManagement_OverlayElement_Size", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
    [HelpIDAttribute(50368515)]
    [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_OverlayManagement_OverlayElement_Size", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
    public string SizeForPropertyGrid
    {
      get
      {
        return SizeToHexString(m_Size);
      }
    }

    [Browsable(false)]
    public int StartAddress
    {
      get
      {
        // Unassigned elements refuse the address instead of returning the stored start, which
        // SetStartAddress may still have set.
        if (m_Assigned == false)
        {
          throw new System.Runtime.InteropServices.COMException(CommonResources.IDS_EXCEPTION_PROPERTY_NOT_AVAILABLE);
        }
        return m_StartAddress;
      }
    }

    [SortOrder(-4)]
    [LocalizableDescription("IDS_DESCRIPTION_Property_OverlayManagement_OverlayElement_StartAddress", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
    [HelpIDAttribute(50368513)]
    [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_OverlayManagement_OverlayElement_StartAddress", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
    public string StartAddressForPropertyGrid
    {
      get
      {
        if (m_Assigned == false)
        {
            // The grid shows a blank cell here, where the integer StartAddress would throw.
            return "";
        }
        return AddressToHexString(m_StartAddress);
      }
    }

    [Browsable(false)]
    public int EndAddress
    {
      get
      {
        if (m_Assigned == false)
        {
          // Same rule as StartAddress, since the end is derived from the start.
          throw new System.Runtime.InteropServices.COMException(CommonResources.IDS_EXCEPTION_PROPERTY_NOT_AVAILABLE);
        }
        return CalculateEndAddress();
      }
    }

    [SortOrder(-5)]
    [LocalizableDescription("IDS_DESCRIPTION_Property_OverlayManagement_OverlayElement_EndAddress", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
    [HelpIDAttribute(50368514)]
    [LocalizableDisplayName("IDS_DISPLAY_NAME_Property_OverlayManagement_OverlayElement_EndAddress", "torneTec.PlatformObjects.ME.Resources.MeResources", "torneTec.PlatformBase")]
    public string EndAddressForPropertyGrid
    {
      get
      {
        if (m_Assigned == false)
        {
            // Blank for unassigned elements, matching StartAddressForPropertyGrid.
            return "";
        }
        return AddressToHexString(CalculateEndAddress());
      }
    }
    #endregion

    #region fields

    string m_Name;
    int m_Size;
    bool m_Assigned;
    /// <summary>
    /// Kept even while unassigned; only the readers hide it.
    /// </summary>
    int m_StartAddress;

    #endregion

    #region interface
    string IPmGSIOverlayElement.Name
    {
      get
      {
        // Delegates to the invoker when it reports InvokeRequired; the name string must equal this
        // accessor's compiled explicit-interface name, or CreateDelegate fails at runtime.
        if (m_STAInvoker.InvokeRequired)
        {
          torneTec.Common.Automation.STAInvoker.STACallWrapper<string> wrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmGSIOverlayElement.get_Name");
          return m_STAInvoker.Call(wrapper);
        }
        else
        {
          // The using block clears the automation flag again when the read returns or throws.
          using (new torneTec.Common.Automation.AutomationFlag(true))
          { return this.Name; }
        }
      }
    }

    bool IPmGSIOverlayElement.Assigned
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          torneTec.Common.Automation.STAInvoker.STACallWrapper<bool> wrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>), this, "torneTec.PlatformManagement.Automation.IPmGSIOverlayElement.get_Assigned");
          return m_STAInvoker.Call(wrapper);
        }
        else
        {
          using (new torneTec.Common.Automation.AutomationFlag(true))
          { return this.Assigned; }
        }
      }
    }

    int IPmGSIOverlayElement.Size
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          torneTec.Common.Automation.STAInvoker.STACallWrapper<int> wrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmGSIOverlayElement.get_Size");
          return m_STAInvoker.Call(wrapper);
        }
        else
        {
          using (new torneTec.Common.Automation.AutomationFlag(true))
          { return this.Size; }
        }
      }
    }

    int IPmGSIOverlayElement.StartAddress
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          torneTec.Common.Automation.STAInvoker.STACallWrapper<int> wrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmGSIOverlayElement.get_StartAddress");
          return m_STAInvoker.Call(wrapper);
        }
        else
        {
          // A COMException from StartAddress for an unassigned element propagates unchanged to the
          // automation caller.
          using (new torneTec.Common.Automation.AutomationFlag(true))
          { return this.StartAddress; }
        }
      }
    }

    int IPmGSIOverlayElement.EndAddress
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          torneTec.Common.Automation.STAInvoker.STACallWrapper<int> wrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmGSIOverlayElement.get_EndAddress");
          return m_STAInvoker.Call(wrapper);
        }
        else
        {
          // Same as StartAddress: throws for unassigned elements, otherwise returns start plus
          // size minus one.
          using (new torneTec.Common.Automation.AutomationFlag(true))
          { return this.EndAddress; }
        }
      }
    }

    /// <summary>
    /// One invoker per element, consulted by every explicit interface getter above.
    /// </summary>
    private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();

    #endregion

  }
}
