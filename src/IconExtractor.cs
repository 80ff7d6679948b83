/*
 * Rebuilds an .ico stream from an executable's group-icon and icon resources, and splits an icon
 * into one-image icons. GetIcon turns each 14-byte group entry into a 16-byte file entry and
 * appends its image after the directory.
 */
using System;
using System.Drawing;
using System.IO;
using dnlib.PE;
using dnlib.W32Resources;

namespace TsudaKageyu {
  class IconExtractor {
    public readonly string FileName;
    Win32Resources resources;

    public IconExtractor (string fileName) {
      FileName  = fileName;
      resources = new PEImage(File.ReadAllBytes(fileName)).Win32Resources;
    }

    public Icon GetIcon (int index) {
      byte[] group    = resources.Find(14).Directories[index].Data[0].CreateReader().ToArray();
      int count       = BitConverter.ToUInt16(group, 4);
      MemoryStream ms = new MemoryStream(), images = new MemoryStream();
      BinaryWriter w  = new BinaryWriter(ms);
      w.Write(group, 0, 6);
      for (int k = 6; k < 6 + 14 * count; k += 14) {
        // An icon id becomes its image's offset.
        w.Write(group, k, 12);
        // Images follow the header and all entries: with count 2, the first image starts at 6 + 32
        // = 38, and the second at 38 plus the first's length.
        w.Write(6 + 16 * count + (int)images.Length);
        resources.Find(3, BitConverter.ToUInt16(group, k + 12)).Data[0].CreateReader().CopyTo(images);
      }
      images.WriteTo(ms);
      ms.Position = 0;
      return new Icon(ms);
    }
  }

  static class IconUtil {
    public static Icon[] Split (Icon icon) {
      MemoryStream ms = new MemoryStream();
      icon.Save(ms);
      byte[] ico   = ms.ToArray();
      // Bytes 4-5 hold the little-endian image count.
      Icon[] icons = new Icon[ico[4] | ico[5] << 8];
      // Entry k over entry 0 makes a one-image icon.
      ico[4] = 1;
      ico[5] = 0;
      for (int k = 0; k < icons.Length; k++) {
        // The copied entry keeps its offset, so it still points at its own image in the full
        // buffer.
        Array.Copy(ico, 6 + 16 * k, ico, 6, 16);
        icons[k] = new Icon(new MemoryStream(ico));
      }
      return icons;
    }
  }
}
