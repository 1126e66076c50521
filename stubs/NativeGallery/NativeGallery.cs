// Stand-in for the NativeGallery plugin, written for this project: the member the game calls.
// There is no device gallery: the image is written as a PNG file to <persistentDataPath>/<album>/<filename>
// (under the name the caller gives, whatever its extension).
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;

public static class NativeGallery
{
    public static void SaveImageToGallery(Texture2D image, string album, string filename)
    {
        if (image == null) throw new ArgumentNullException(nameof(image));
        var dir = Path.Combine(Application.persistentDataPath, album);
        Directory.CreateDirectory(dir);
        var path = Path.Combine(dir, filename);
        File.WriteAllBytes(path, EncodePng(image.width, image.height, image.GetPixels32()));
        Debug.Log("NativeGallery (stand-in): saved " + path);
    }

    // RGBA, 8 bits a channel, no filtering. Unity's pixel arrays start at the bottom row; PNG at the top.
    static byte[] EncodePng(int width, int height, Color32[] pixels)
    {
        var raw = new MemoryStream();
        using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
        {
            var row = new byte[1 + width * 4];
            for (int y = height - 1; y >= 0; y--)
            {
                for (int x = 0; x < width; x++)
                {
                    var p = pixels[y * width + x];
                    row[1 + x * 4] = p.r;
                    row[2 + x * 4] = p.g;
                    row[3 + x * 4] = p.b;
                    row[4 + x * 4] = p.a;
                }
                z.Write(row, 0, row.Length);
            }
        }
        var png = new MemoryStream();
        png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
        var header = new byte[13];
        WriteBigEndian(header, 0, (uint)width);
        WriteBigEndian(header, 4, (uint)height);
        header[8] = 8;  // bit depth
        header[9] = 6;  // colour type RGBA
        WriteChunk(png, "IHDR", header);
        WriteChunk(png, "IDAT", raw.ToArray());
        WriteChunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void WriteChunk(Stream s, string type, byte[] data)
    {
        var buf = new byte[12 + data.Length];
        WriteBigEndian(buf, 0, (uint)data.Length);
        for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
        Buffer.BlockCopy(data, 0, buf, 8, data.Length);
        WriteBigEndian(buf, 8 + data.Length, Crc(buf, 4, 4 + data.Length));
        s.Write(buf, 0, buf.Length);
    }

    static void WriteBigEndian(byte[] b, int at, uint v)
    {
        b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
    }

    static uint Crc(byte[] b, int start, int count)
    {
        uint c = 0xFFFFFFFF;
        for (int i = start; i < start + count; i++)
        {
            c ^= b[i];
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
        }
        return c ^ 0xFFFFFFFF;
    }
}
