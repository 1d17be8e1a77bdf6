using System;
using System.IO;
using System.Runtime.InteropServices;

internal sealed class ByteBuffer : IDisposable
{
    private byte[] buffer;
    private int origin;
    private int position;
    private int length;
    private int capacity;
    private bool expandable;
    private bool writable;
    private bool isOpen;
    private bool disposed;

    public ByteBuffer() : this(0)
    {
    }

    public ByteBuffer(int initialCapacity)
    {
        if (initialCapacity < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        buffer = new byte[initialCapacity];
        capacity = initialCapacity;
        expandable = true;
        writable = true;
        origin = 0;
        isOpen = true;
    }

    public ByteBuffer(byte[] data) : this(data, true)
    {
    }

    public ByteBuffer(byte[] data, bool canWrite)
    {
        if (data == null)
        {
            throw new ArgumentNullException();
        }
        buffer = data;
        length = (capacity = data.Length);
        writable = canWrite;
        origin = 0;
        isOpen = true;
    }

    public ByteBuffer(byte[] data, int index, int count) : this(data, index, count, true)
    {
    }

    public ByteBuffer(byte[] data, int index, int count, bool canWrite)
    {
        if (data == null)
        {
            throw new ArgumentNullException();
        }
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (data.Length - index < count)
        {
            throw new ArgumentException();
        }
        buffer = data;
        origin = (position = index);
        length = (capacity = (index + count));
        writable = canWrite;
        expandable = false;
        isOpen = true;
    }

    public bool CanRead()
    {
        return isOpen;
    }

    public bool CanSeek()
    {
        return isOpen;
    }

    public bool CanWrite()
    {
        return writable;
    }

    public void Close()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public void Dispose()
    {
        Close();
    }

    private void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                isOpen = false;
                writable = false;
                expandable = false;
            }
            disposed = true;
        }
    }

    private bool EnsureCapacity(int value)
    {
        if (value < 0)
        {
            throw new IOException();
        }
        if (value > capacity)
        {
            int num = value;
            if (num < 256)
            {
                num = 256;
            }
            if (num < capacity * 2)
            {
                num = capacity * 2;
            }
            SetCapacity(num);
            return true;
        }
        return false;
    }

    public void Flush()
    {
    }

    internal byte[] GetBuffer()
    {
        return buffer;
    }

    internal void GetSegment(out int start, out int end)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        start = origin;
        end = length;
    }

    internal int GetPosition()
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        return position;
    }

    public int Skip(int count)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        int num = length - position;
        if (num > count)
        {
            num = count;
        }
        if (num < 0)
        {
            num = 0;
        }
        position += num;
        return num;
    }

    public int GetCapacity()
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        return capacity - origin;
    }

    public void SetCapacity(int value)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (value != capacity)
        {
            if (!expandable)
            {
                throw new Exception();
            }
            if (value < length)
            {
                throw new ArgumentOutOfRangeException();
            }
            if (value > 0)
            {
                byte[] array = new byte[value];
                if (length > 0)
                {
                    Buffer.BlockCopy(buffer, 0, array, 0, length);
                }
                buffer = array;
            }
            else
            {
                buffer = null;
            }
            capacity = value;
        }
    }

    public long GetLength()
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        return length - origin;
    }

    public long GetRelativePosition()
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        return position - origin;
    }

    public void SetPosition(long value)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (value < 0L)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (value > int.MaxValue)
        {
            throw new ArgumentOutOfRangeException();
        }
        position = origin + (int)value;
    }

    public int Read([In][Out] byte[] destination, int offset, int count)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (destination == null)
        {
            throw new ArgumentNullException();
        }
        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (destination.Length - offset < count)
        {
            throw new ArgumentException();
        }
        int available = length - position;
        if (available > count)
        {
            available = count;
        }
        if (available <= 0)
        {
            return 0;
        }
        if (available <= 8)
        {
            int i = available;
            while (--i >= 0)
            {
                destination[offset + i] = buffer[position + i];
            }
        }
        else
        {
            Buffer.BlockCopy(buffer, position, destination, offset, available);
        }
        position += available;
        return available;
    }

    public int ReadByte()
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (position >= length)
        {
            return -1;
        }
        return buffer[position++];
    }

    public long Seek(long offset, SeekOrigin loc)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (offset > int.MaxValue)
        {
            throw new ArgumentOutOfRangeException();
        }
        switch (loc)
        {
        case SeekOrigin.Begin:
            if (offset < 0L)
            {
                throw new IOException();
            }
            position = origin + (int)offset;
            break;
        case SeekOrigin.Current:
            if (offset + position < origin)
            {
                throw new IOException();
            }
            position += (int)offset;
            break;
        case SeekOrigin.End:
            if (length + offset < origin)
            {
                throw new IOException();
            }
            position = length + (int)offset;
            break;
        default:
            throw new ArgumentException();
        }
        return position;
    }

    public void SetLength(long value)
    {
        if (!writable)
        {
            throw new Exception();
        }
        if (value > int.MaxValue)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (value < 0L || value > int.MaxValue - origin)
        {
            throw new ArgumentOutOfRangeException();
        }
        int num = origin + (int)value;
        if (!EnsureCapacity(num) && num > length)
        {
            Array.Clear(buffer, length, num - length);
        }
        length = num;
        if (position > num)
        {
            position = num;
        }
    }

    public byte[] ToArray()
    {
        byte[] array = new byte[length - origin];
        Buffer.BlockCopy(this.buffer, this.origin, array, 0, this.length - this.origin);
        return array;
    }

    public void Write(byte[] source, int offset, int count)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (!writable)
        {
            throw new Exception();
        }
        if (source == null)
        {
            throw new ArgumentNullException();
        }
        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (source.Length - offset < count)
        {
            throw new ArgumentException();
        }
        int num = position + count;
        if (num < 0)
        {
            throw new IOException();
        }
        if (num > length)
        {
            bool flag = position > length;
            if (num > capacity && EnsureCapacity(num))
            {
                flag = false;
            }
            if (flag)
            {
                Array.Clear(buffer, length, num - length);
            }
            length = num;
        }
        if (count <= 8)
        {
            int num2 = count;
            while (--num2 >= 0)
            {
                buffer[position + num2] = source[offset + num2];
            }
        }
        else
        {
            Buffer.BlockCopy(source, offset, buffer, position, count);
        }
        position = num;
    }

    public void WriteByte(byte value)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (!writable)
        {
            throw new Exception();
        }
        if (position >= length)
        {
            int num = position + 1;
            bool flag = position > length;
            if (num >= capacity && EnsureCapacity(num))
            {
                flag = false;
            }
            if (flag)
            {
                Array.Clear(buffer, length, position - length);
            }
            length = num;
        }
        buffer[position++] = value;
    }

    public void WriteTo(Stream stream)
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        if (stream == null)
        {
            throw new ArgumentNullException();
        }
        stream.Write(buffer, origin, length - origin);
    }

    internal int ReadBigEndianInt32()
    {
        if (!isOpen)
        {
            throw new Exception();
        }
        int num;
        position = (num = position + 4);
        int num2 = num;
        if (num2 > length)
        {
            position = length;
            throw new Exception();
        }
        return buffer[num2 - 1] | (buffer[num2 - 3] << 16) | (buffer[num2 - 2] << 8) | (buffer[num2 - 4] << 24);
    }
}
