/*
 * Saves the widest image of the first icon in the file at args[0] as an .ico file, named after
 * that file, in directory args[1].
 */
using System;
using System.Drawing;
using System.IO;

namespace TsudaKageyu {
  static class Program {

    static void Main (string[] args) {
      // Parse parameters.
      IconExtractor ie = new IconExtractor(args[0]);
      string outDir    = args[1];

      // Scan back to the last '.' and then the last '\\'; "C:\a\foo.exe" yields "foo".
      int i = ie.FileName.Length - 1;
      while (ie.FileName[i] != '.') i--;
      int j = i;
      while (ie.FileName[j] != '\\') j--;
      string FileName = ie.FileName.Substring(j + 1, i - j - 1);

      // Obtain the biggest icon.
      Icon[] allIcons = IconUtil.Split(ie.GetIcon(0));
      int MaxWidth  = 0;
      int MaxId     = 0;

      for (int k = 0; k < allIcons.Length; k++) {
        int width = allIcons[k].Width;
        // The strict comparison keeps the first of equally wide images.
        if (MaxWidth < width) {
          MaxWidth  = width;
          MaxId     = k;
        }
      }

      // Save biggest icon as "FileName.ico"
      FileStream fs = new FileStream(outDir + FileName + ".ico", FileMode.Create);
      allIcons[MaxId].Save(fs);
      fs.Close();
    }
  }
}
