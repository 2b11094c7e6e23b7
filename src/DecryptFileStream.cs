/*
 * A FileStream that changes bytes as they pass through, using a one-byte key. The six-argument
 * constructor takes the key from the file path with FileEncryption.CreateKey.
 */
using System.IO;
using UnityEngine;

public class DecryptFileStream : FileStream
{

    /// <summary>
    /// Kept when the two-argument constructor is used, since that one derives no key.
    /// </summary>
    byte key = 245;

    public DecryptFileStream(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, bool useAsync) : base(path, mode, access, share, bufferSize, useAsync)
    {
        key = (byte)FileEncryption.CreateKey(path);
    }

    public DecryptFileStream(string path, FileMode mode) : base(path, mode)
    {
    }

    public void WriteKey(string keyS)
    {
    }

    public override int Read(byte[] array, int offset, int count)
    {
        int flag = base.Read(array, offset, count);

        // Only the bytes actually read are changed: each has its lowest bit flipped and is then
        // XORed with key. For example, 6 becomes 7, which with key 245 becomes 242.
        for (int i = offset; i < offset + flag; i++)
        {
            if (array[i] % 2 == 0)
                array[i] += 1;
            else
                array[i] -= 1;

            array[i] ^= key;
        }
        return flag;
    }

    public override void Write(byte[] array, int offset, int count)
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i] ^= key;
        }
        base.Write(array, offset, array.Length);
    }
}
