// Stand-in for LZMAtools (public helper over the 7-Zip LZMA SDK): the .lzma "alone" format (5 property bytes, the
// uncompressed length as 8 bytes little-endian, the LZMA stream), handed on to SharpCompress.
using System;
using System.Buffers.Binary;
using System.IO;
using SharpCompress.Compressors.LZMA;

public static class LZMAtools {
	public static byte[] CompressByteArrayToLZMAByteArray(byte[] inByteArray) {
		var output = new MemoryStream();
		using (var lzma = new LzmaStream(LzmaEncoderProperties.Default, false, output)) {
			var header = new byte[13];
			lzma.Properties.CopyTo(header, 0);
			BinaryPrimitives.WriteInt64LittleEndian(header.AsSpan(5), inByteArray.Length);
			output.Write(header, 0, header.Length);
			lzma.Write(inByteArray, 0, inByteArray.Length);
		}
		return output.ToArray();
	}

	// A length of -1 means "unknown": the stream then ends with its end marker.
	public static byte[] DecompressLZMAByteArrayToByteArray(byte[] inByteArray) {
		long size = BinaryPrimitives.ReadInt64LittleEndian(inByteArray.AsSpan(5, 8));
		if (size == 0) return new byte[0];
		var input = new MemoryStream(inByteArray, 13, inByteArray.Length - 13);
		var output = new MemoryStream();
		using (var lzma = new LzmaStream(inByteArray[..5], input, input.Length, size)) lzma.CopyTo(output);
		return output.ToArray();
	}
}
