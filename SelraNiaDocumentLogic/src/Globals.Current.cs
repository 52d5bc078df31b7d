/*
 * Holds process-wide static state for the document logic: the host extender, toolbar logic, add-in
 * logic, a compatibility flag and an office version number. HostApplication must be set before it
 * is read, because its getter throws while no host is assigned. ToolbarLogic instead creates a
 * default instance on its first read if none was set.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host;


namespace SelraNia.Document.Logic
{
  public static class Globals
  {
    /// <summary>
    /// Edit areas that are action table items save this marker as their format path.
    /// </summary>
    public const string NONE_FORMAT = @"NONE_FORMAT";

    private static IHostExtender _hostExtender;
    private static ToolbarLogic _toolbarLogic;
    private static AddinLogic _addinLogic;
    public readonly static string MainThreadName = "SelraNiaDocument";
    private static bool _version6_1Compatibility = false;
    private static Int32 _officeVersion;

    public static bool Version6_1Compatibility
    {
        get { return _version6_1Compatibility; }
        set { _version6_1Compatibility = value; }
    }

    public static Int32 OfficeVersion
    {
        get { return _officeVersion; }
        set { _officeVersion = value; }
    }

    public static IHostExtender HostApplication
    {
      get
      {
        ValidateHostApplication();
        return _hostExtender;
      }
      set
      {
        _hostExtender = value;
      }
    }

    public static ToolbarLogic ToolbarLogic
    {
      get
      {
        VerifyToolbarLogic();
        return _toolbarLogic;
      }
      set
      {
        _toolbarLogic = value;
      }
    }

    public static AddinLogic AddinLogic
    {
      get
      {
        return _addinLogic;
      }
      set
      {
        _addinLogic = value;
      }
    }


    private static void VerifyToolbarLogic()
    {
      if (_toolbarLogic == null)
      {
        _toolbarLogic = new ToolbarLogic();
      }
    }

    /// <summary>
    /// Runs on each read of HostApplication and throws ArgumentNullException while no host has been
    /// assigned.
    /// </summary>
    private static void ValidateHostApplication()
    {
      if (_hostExtender == null)
      {
        throw new ArgumentNullException("HostApplication hasn't been initialized yet.");
      }
    }
  }
}
