using System;
using System.Text;

/// <summary>
/// A byte buffer that grows as it is written. Values are read back in the order they were written:
/// bool as 1 byte, int as 4 and long as 8 bytes little-endian, string as an int byte count and its
/// UTF8 bytes.
/// </summary>
public class ByteBuffer
{
    private byte[] m_buffer;
    private int m_writePos = 0;
    private int m_readPos = 0;

    public ByteBuffer(int _size)
    {
        m_buffer = new byte[Math.Max(_size, 16)];
    }

    public void Clear()
    {
        m_writePos = 0;
        m_readPos = 0;
    }

    // Bytes written so far.
    public int GetSize()
    {
        return m_writePos;
    }

    public void CopyBuffer(byte[] _dest, int _size)
    {
        Array.Copy(m_buffer, _dest, _size);
    }

    /// <summary>
    /// Replaces the content with _data; reading starts again at its beginning.
    /// </summary>
    public void SetBuffer(byte[] _data)
    {
        m_writePos = 0;
        m_readPos = 0;
        Reserve(_data.Length);
        Array.Copy(_data, m_buffer, _data.Length);
        m_writePos = _data.Length;
    }

    public string GetBase64String()
    {
        return Convert.ToBase64String(m_buffer, 0, m_writePos);
    }

    public void SetBase64StringToBuffer(string _str)
    {
        SetBuffer(Convert.FromBase64String(_str));
    }

    #region Write
    public void Write(bool _val)
    {
        Reserve(1);
        m_buffer[m_writePos++] = (byte)(_val ? 1 : 0);
    }

    public void Write(int _val)
    {
        WriteRaw((ulong)(uint)_val, 4);
    }

    public void Write(long _val)
    {
        WriteRaw((ulong)_val, 8);
    }

    public void Write(string _val)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(_val ?? string.Empty);
        Write(bytes.Length);
        Reserve(bytes.Length);
        Array.Copy(bytes, 0, m_buffer, m_writePos, bytes.Length);
        m_writePos += bytes.Length;
    }

    void WriteRaw(ulong _val, int _count)
    {
        Reserve(_count);
        for (int i = 0; i < _count; i++)
        {
            m_buffer[m_writePos++] = (byte)(_val >> (8 * i));
        }
    }

    // Doubles the buffer until _count more bytes fit.
    void Reserve(int _count)
    {
        int need = m_writePos + _count;
        if (need <= m_buffer.Length)
            return;

        int newSize = m_buffer.Length;
        while (newSize < need)
        {
            newSize *= 2;
        }
        Array.Resize(ref m_buffer, newSize);
    }
    #endregion

    #region Read
    public void Read(out bool _val)
    {
        CheckRead(1);
        _val = m_buffer[m_readPos++] != 0;
    }

    public void Read(out int _val)
    {
        _val = (int)(uint)ReadRaw(4);
    }

    public void Read(out long _val)
    {
        _val = (long)ReadRaw(8);
    }

    public void Read(out string _val)
    {
        int len;
        Read(out len);
        CheckRead(len);
        _val = Encoding.UTF8.GetString(m_buffer, m_readPos, len);
        m_readPos += len;
    }

    ulong ReadRaw(int _count)
    {
        CheckRead(_count);
        ulong val = 0;
        for (int i = 0; i < _count; i++)
        {
            val |= (ulong)m_buffer[m_readPos++] << (8 * i);
        }
        return val;
    }

    // Reading past what was written is an error, not a silent zero.
    void CheckRead(int _count)
    {
        if (_count < 0 || m_readPos + _count > m_writePos)
        {
            throw new InvalidOperationException("ByteBuffer: read past the end of the data");
        }
    }
    #endregion
}
