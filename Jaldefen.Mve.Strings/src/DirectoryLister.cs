/*
 * Outputs the path of one file from the DirName directory, picked by the index on the "File
 * number" input after the listing is sorted. The directory is listed again when Reload is set,
 * when DirName has changed since the last run, or when IsAllDataSame returns false. Otherwise the
 * cached MveString is re-sent with the third SetOutput argument set to true.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.IO;

using Jaldefen.Mve.Core;
using Jaldefen.Mve.Numerics;


namespace Jaldefen.Mve.Strings {
  class DirectoryLister : Module {
    // Internal flag for performance optimisation
    bool paramsChanged = true;

    // Variable holding the module parameters
    string dirName = "";
    bool reload = false;

    string[] files;
    MveString result;

    public DirectoryLister() {
      AddInPort("File number", typeof(MveInt));
      AddOutPort("File name", typeof(MveString));
    }

    // Accessors of module parameters
    [Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
    public string DirName { get { return dirName; } set { dirName = value; paramsChanged = true; } }

    public bool Reload { get { return reload; } set { reload = value; } }

    // Performing the computation
    public override void Execute() {

      if (reload || paramsChanged || !IsAllDataSame())
      {
          files = Directory.GetFiles(dirName);
          int fileNumber = ((MveInt) GetInput("File number")).Value;
          // Valid indices run from 0 to Length-1. With three files, index 3 throws, and the
          // message says the directory has fewer than 4 files.
          if (fileNumber >= files.Length)
              throw new MveException(this, "The directory contains less than " +
                (fileNumber + 1) + " files.");
          // Sorting fixes the order that indices refer to, instead of relying on the order the
          // file system returns.
          Array.Sort(files);
          result = new MveString(files[fileNumber]);
          SetOutput("File name", result);

          paramsChanged = false;
          WriteLog("Directory", DirName);
      }
      else
          SetOutput("File name", result, true);
    }
  }
}
