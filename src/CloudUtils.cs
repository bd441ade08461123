/*
 * Turns a string-keyed dictionary of DataFiller values into one flat byte record, optionally
 * gzip-compressed, and parses such a record back. GetData sizes the buffer with dataLength and
 * writes each entry. SetData only finds each value's offset and length, and passes the raw buffer
 * and both maps to a callback that decodes the values. Integers go through BitConverter, so they
 * use the platform's byte order.
 */
using UnityEngine;
using System.Collections.Generic;
using Ionic.Zlib;

public static class CloudUtils
{
	
	public interface DataFiller{
		int length();
		void fill(byte[] datas, int index);
	}
	
	
	/// <summary>
	/// FillPpt writes val at offset 0 and spent at offset 4, which is the layout GetTransactionVal
	/// and GetTransactionSpent read back.
	/// </summary>
	public const int TransactionLength = 4 + 8; //4 octets (val) +  8 octets (spent)
	
	/// <summary>
	/// Returns the index just past the four written bytes, so calls can be chained.
	/// </summary>
	public static int FillInt(int val, byte[] data, int index)
	{
		byte[] b = System.BitConverter.GetBytes(val);
		foreach (byte b_ in b) {
			data[index++]=b_;
		}
		return index;
	}
	public static int FillLong(long val, byte[] data, int index)
	{
		byte[] b = System.BitConverter.GetBytes(val);
		foreach (byte b_ in b) {
			data[index++]=b_;
		}
		return index;
	}
	public static int FillPpt(PlayerPreferenceTransaction ppt, byte[] data, int index)
	{
		index = FillInt(ppt.val, data, index);
		return FillLong(ppt.spent, data, index);
	}
	
	
	public static int GetTransactionVal(byte[] b, int index){return System.BitConverter.ToInt32(b, index);}
	public static long GetTransactionSpent(byte[] b, int index){return System.BitConverter.ToInt64(b, index+4);}
	
	
	public static byte[] zip(bool zipCompression, byte[] datas)
	{
		if(!zipCompression) return datas;
		
		byte[] r = GZipStream.CompressBuffer(datas);
		Debug.Log("datas size : "+datas.Length+" CompressBuffer : "+r.Length);
		return r;
	}
	public static byte[] unzip(bool zipCompression, byte[] datas)
	{
		if(!zipCompression) return datas;
		byte[] r = GZipStream.UncompressBuffer(datas);
		Debug.Log("datas size : "+datas.Length+" UncompressBuffer : "+r.Length);
		return r;
	}
	
	public static int dataLength<T>(Dictionary<string,T> datas) where T : DataFiller{
		int len = 0;
		foreach(KeyValuePair<string, T> kvp in datas)
		{																	
			// Each entry holds a 4-byte key length, one byte per key char, a 4-byte value length,
			// then the value. Key "ab" with a 12-byte transaction takes 4+2+4+12=22 bytes.
			len = len + 4 + kvp.Value.length() + 4+ kvp.Key.Length;			
		}
		return len;
	}
	
	public static byte[] GetData<T>(bool zipCompression, bool debug, Dictionary<string,T> datas) where T : DataFiller{
		
		int d = dataLength(datas);
		byte[] c = new byte[d];
		
		int index = 0;
		
		foreach(KeyValuePair<string, T> kvp in datas)
		{	
			//string.length
			index = FillInt(kvp.Key.Length, c, index);
			
			for(int i = 0 ; i < kvp.Key.Length ; i++)
			{
				// Only the low byte of each char is kept, so keys read back unchanged only if
				// every char is below 256.
				c[index++] = (byte)kvp.Key[i];
			}
	
			//kvp.value.length
			int lenV = kvp.Value.length();
			index = FillInt(lenV, c, index);
			// fill must write exactly lenV bytes starting at index; the cursor is moved here, not
			// by fill.
			kvp.Value.fill(c,index);
			index+=lenV;
				
		}
		
		if(debug) {Debug.Log("serialisation : len="+d+" index="+index);}

		return zip(zipCompression, c);
		
	}
	
	public static void SetData(bool zipCompression, byte[] value, bool debug, System.Action <byte[], Dictionary<string, int>, Dictionary<string, int>>  sync)
	{
		byte[] c = unzip (zipCompression, value);

		if (debug){Debug.Log("deserialisation : len = "+c.Length);}

		Dictionary<string, int> index = new Dictionary<string, int>();
		Dictionary<string, int> len = new Dictionary<string, int>();
        
		int i = 0;
		while(i < c.Length)
		{
			int l=System.BitConverter.ToInt32(c, i);
            
			if (debug){Debug.Log("len="+l);}


			
			// A zero key length ends parsing, and anything after it is ignored.
			if(l == 0) break;
			if(l < 0 || l > c.Length - i - 4) throw new System.ArgumentOutOfRangeException("value");
			i+=4;
			
			char[] ch = new char[l];
			for(int j =0 ; j < l ; j++)
			{
				ch[j] = (char)c[j+i];
			}
			string key = new string(ch, 0, l);
			i+=l;
			
			int lenValue = System.BitConverter.ToInt32(c, i);
			if (debug){Debug.Log("key = "+key+" len="+lenValue);}
			i+=4;
			if(lenValue < 0 || lenValue > c.Length - i) throw new System.ArgumentOutOfRangeException("value");
			
			// The same key appearing twice makes Add throw.
			index.Add(key, i);
			
			len.Add(key, lenValue);
			
			
			i+= lenValue;
			
		}
        
		sync(c, index, len);
	}
	
	
}
