/*
 * Lets a type load itself from a BinaryReader and save to a BinaryWriter; Read must consume fields
 * in the order Write emits them.
 */
using System.IO;

public interface IStream
{
    void Read(BinaryReader br);
    void Write(BinaryWriter bw);
}
