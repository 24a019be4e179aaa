// Stand-in for the Photon client library: the wire format of the stand-in's peer and server. A frame
// is a 4-byte big-endian length and a message: a kind byte (1 request, 2 response, 3 event), the code,
// for a response its return code and debug message, then the parameter dictionary. Every value is
// written with a description of its type, so arrays and dictionaries come back with their types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
    public static class Protocol
    {
        const byte KindRequest = 1, KindResponse = 2, KindEvent = 3;

        /// <summary>
        /// This tag set has more types than Photon's serializer accepts. It also takes sbyte,
        /// ushort, uint, ulong, char, List&lt;T&gt; and enums, which are sent as their underlying
        /// integer type. Unlike Photon, the stub has no way to register custom types.
        /// </summary>
        enum Tag : byte { Null = 0, Byte = 1, Bool = 2, Short = 3, Int = 4, Long = 5, Float = 6, Double = 7, String = 8, Array = 9, Dictionary = 10, Hashtable = 11, Object = 12, SByte = 13, UShort = 14, UInt = 15, ULong = 16, Char = 17, List = 18 }

        // ---- frames ----

        public static byte[] ReadFrame(Stream stream)
        {
            byte[] head = ReadExactly(stream, 4);
            if (head == null) return null;
            int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            if (length < 0 || length > 64 * 1024 * 1024) throw new IOException("Bad frame length " + length);
            return ReadExactly(stream, length);
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return null;
                read += n;
            }
            return buffer;
        }

        static byte[] Frame(MemoryStream body)
        {
            byte[] payload = body.ToArray();
            byte[] frame = new byte[payload.Length + 4];
            frame[0] = (byte)(payload.Length >> 24);
            frame[1] = (byte)(payload.Length >> 16);
            frame[2] = (byte)(payload.Length >> 8);
            frame[3] = (byte)payload.Length;
            Buffer.BlockCopy(payload, 0, frame, 4, payload.Length);
            return frame;
        }

        // ---- messages ----

        public static byte[] EncodeRequest(OperationRequest request)
        {
            return Encode(KindRequest, request.OperationCode, request.Parameters);
        }

        public static byte[] EncodeEvent(EventData eventData)
        {
            return Encode(KindEvent, eventData.Code, eventData.Parameters);
        }

        static byte[] Encode(byte kind, byte code, Dictionary<byte, object> parameters)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms, Encoding.UTF8);
            w.Write(kind);
            w.Write(code);
            WriteParameters(w, parameters);
            return Frame(ms);
        }

        /// <summary>Reads a request sent by a peer (the server's side).</summary>
        public static OperationRequest DecodeRequest(byte[] frame)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(frame), Encoding.UTF8);
            if (r.ReadByte() != KindRequest) throw new InvalidDataException("Not a request");
            return new OperationRequest { OperationCode = r.ReadByte(), Parameters = ReadParameters(r) };
        }

        /// <summary>Reads a response or event and returns the call that hands it to the listener.</summary>
        internal static Action DecodeServerMessage(byte[] frame, IPhotonPeerListener listener)
        {
            object message = DecodeServerMessage(frame);
            OperationResponse response = message as OperationResponse;
            if (response != null) return () => listener.OnOperationResponse(response);
            EventData ev = message as EventData;
            if (ev != null) return () => listener.OnEvent(ev);
            return null;
        }

        /// <summary>Reads a response (OperationResponse) or an event (EventData).</summary>
        public static object DecodeServerMessage(byte[] frame)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(frame), Encoding.UTF8);
            byte kind = r.ReadByte();
            if (kind == KindResponse)
            {
                OperationResponse response = new OperationResponse { OperationCode = r.ReadByte(), ReturnCode = r.ReadInt16() };
                if (r.ReadBoolean()) response.DebugMessage = r.ReadString();
                response.Parameters = ReadParameters(r);
                return response;
            }
            if (kind == KindEvent) return new EventData { Code = r.ReadByte(), Parameters = ReadParameters(r) };
            return null;
        }

        static void WriteParameters(BinaryWriter w, Dictionary<byte, object> parameters)
        {
            w.Write(parameters == null ? 0 : parameters.Count);
            if (parameters == null) return;
            foreach (KeyValuePair<byte, object> kv in parameters)
            {
                w.Write(kv.Key);
                WriteValue(w, kv.Value);
            }
        }

        static Dictionary<byte, object> ReadParameters(BinaryReader r)
        {
            int count = r.ReadInt32();
            Dictionary<byte, object> parameters = new Dictionary<byte, object>(count);
            for (int i = 0; i < count; i++)
            {
                byte key = r.ReadByte();
                parameters[key] = ReadValue(r);
            }
            return parameters;
        }

        // ---- values ----

        /// <summary>Writes a value with its type.</summary>
        public static void WriteValue(BinaryWriter w, object value)
        {
            if (value == null) { w.Write((byte)Tag.Null); return; }
            WriteType(w, value.GetType());
            WriteRaw(w, value.GetType(), value);
        }

        public static object ReadValue(BinaryReader r)
        {
            Type type = ReadType(r);
            return type == null ? null : ReadRaw(r, type);
        }

        static void WriteType(BinaryWriter w, Type t)
        {
            if (t.IsEnum) t = Enum.GetUnderlyingType(t);
            if (t == typeof(byte)) w.Write((byte)Tag.Byte);
            else if (t == typeof(sbyte)) w.Write((byte)Tag.SByte);
            else if (t == typeof(bool)) w.Write((byte)Tag.Bool);
            else if (t == typeof(short)) w.Write((byte)Tag.Short);
            else if (t == typeof(ushort)) w.Write((byte)Tag.UShort);
            else if (t == typeof(int)) w.Write((byte)Tag.Int);
            else if (t == typeof(uint)) w.Write((byte)Tag.UInt);
            else if (t == typeof(long)) w.Write((byte)Tag.Long);
            else if (t == typeof(ulong)) w.Write((byte)Tag.ULong);
            else if (t == typeof(float)) w.Write((byte)Tag.Float);
            else if (t == typeof(double)) w.Write((byte)Tag.Double);
            else if (t == typeof(char)) w.Write((byte)Tag.Char);
            else if (t == typeof(string)) w.Write((byte)Tag.String);
            else if (t == typeof(object)) w.Write((byte)Tag.Object);
            else if (t == typeof(Hashtable)) w.Write((byte)Tag.Hashtable);
            else if (t.IsArray) { w.Write((byte)Tag.Array); WriteType(w, t.GetElementType()); }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                w.Write((byte)Tag.Dictionary);
                WriteType(w, t.GetGenericArguments()[0]);
                WriteType(w, t.GetGenericArguments()[1]);
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { w.Write((byte)Tag.List); WriteType(w, t.GetGenericArguments()[0]); }
            else throw new NotSupportedException("Photon cannot send a value of type " + t.FullName);
        }

        static Type ReadType(BinaryReader r)
        {
            switch ((Tag)r.ReadByte())
            {
                case Tag.Null: return null;
                case Tag.Byte: return typeof(byte);
                case Tag.SByte: return typeof(sbyte);
                case Tag.Bool: return typeof(bool);
                case Tag.Short: return typeof(short);
                case Tag.UShort: return typeof(ushort);
                case Tag.Int: return typeof(int);
                case Tag.UInt: return typeof(uint);
                case Tag.Long: return typeof(long);
                case Tag.ULong: return typeof(ulong);
                case Tag.Float: return typeof(float);
                case Tag.Double: return typeof(double);
                case Tag.Char: return typeof(char);
                case Tag.String: return typeof(string);
                case Tag.Object: return typeof(object);
                case Tag.Hashtable: return typeof(Hashtable);
                case Tag.Array: return ReadType(r).MakeArrayType();
                case Tag.Dictionary:
                    {
                        Type k = ReadType(r);
                        Type v = ReadType(r);
                        return typeof(Dictionary<,>).MakeGenericType(k, v);
                    }
                case Tag.List: return typeof(List<>).MakeGenericType(ReadType(r));
                default: throw new InvalidDataException("Unknown type tag");
            }
        }

        static void WriteRaw(BinaryWriter w, Type declared, object value)
        {
            if (declared == typeof(object)) { WriteValue(w, value); return; }
            if (declared.IsEnum) { value = Convert.ChangeType(value, Enum.GetUnderlyingType(declared)); declared = value.GetType(); }
            switch (value)
            {
                case byte v: w.Write(v); return;
                case sbyte v: w.Write(v); return;
                case bool v: w.Write(v); return;
                case short v: w.Write(v); return;
                case ushort v: w.Write(v); return;
                case int v: w.Write(v); return;
                case uint v: w.Write(v); return;
                case long v: w.Write(v); return;
                case ulong v: w.Write(v); return;
                case float v: w.Write(v); return;
                case double v: w.Write(v); return;
                case char v: w.Write((ushort)v); return;
                case string v: w.Write(v); return;
                case Hashtable h:
                    w.Write(h.Count);
                    foreach (DictionaryEntry e in h) { WriteValue(w, e.Key); WriteValue(w, e.Value); }
                    return;
                case Array a:
                    {
                        Type element = declared.GetElementType();
                        w.Write(a.Length);
                        foreach (object item in a) WriteElement(w, element, item);
                        return;
                    }
                case IDictionary d:
                    {
                        Type[] args = declared.GetGenericArguments();
                        w.Write(d.Count);
                        foreach (DictionaryEntry e in d) { WriteElement(w, args[0], e.Key); WriteElement(w, args[1], e.Value); }
                        return;
                    }
                case IList l:
                    {
                        Type element = declared.GetGenericArguments()[0];
                        w.Write(l.Count);
                        foreach (object item in l) WriteElement(w, element, item);
                        return;
                    }
            }
            throw new NotSupportedException("Photon cannot send a value of type " + declared.FullName);
        }

        /// <summary>An element of a typed container: written bare, except that reference types may be null.</summary>
        static void WriteElement(BinaryWriter w, Type declared, object value)
        {
            if (declared == typeof(object)) { WriteValue(w, value); return; }
            if (!declared.IsValueType) { w.Write(value != null); if (value == null) return; }
            WriteRaw(w, declared, value);
        }

        static object ReadElement(BinaryReader r, Type declared)
        {
            if (declared == typeof(object)) return ReadValue(r);
            if (!declared.IsValueType && !r.ReadBoolean()) return null;
            return ReadRaw(r, declared);
        }

        static object ReadRaw(BinaryReader r, Type t)
        {
            if (t == typeof(object)) return ReadValue(r);
            if (t == typeof(byte)) return r.ReadByte();
            if (t == typeof(sbyte)) return r.ReadSByte();
            if (t == typeof(bool)) return r.ReadBoolean();
            if (t == typeof(short)) return r.ReadInt16();
            if (t == typeof(ushort)) return r.ReadUInt16();
            if (t == typeof(int)) return r.ReadInt32();
            if (t == typeof(uint)) return r.ReadUInt32();
            if (t == typeof(long)) return r.ReadInt64();
            if (t == typeof(ulong)) return r.ReadUInt64();
            if (t == typeof(float)) return r.ReadSingle();
            if (t == typeof(double)) return r.ReadDouble();
            if (t == typeof(char)) return (char)r.ReadUInt16();
            if (t == typeof(string)) return r.ReadString();
            if (t == typeof(Hashtable))
            {
                int n = r.ReadInt32();
                Hashtable h = new Hashtable(n);
                for (int i = 0; i < n; i++) { object k = ReadValue(r); h[k] = ReadValue(r); }
                return h;
            }
            if (t.IsArray)
            {
                Type element = t.GetElementType();
                int n = r.ReadInt32();
                Array a = Array.CreateInstance(element, n);
                for (int i = 0; i < n; i++) a.SetValue(ReadElement(r, element), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                Type[] args = t.GetGenericArguments();
                IDictionary d = (IDictionary)Activator.CreateInstance(t);
                int n = r.ReadInt32();
                for (int i = 0; i < n; i++) { object k = ReadElement(r, args[0]); d[k] = ReadElement(r, args[1]); }
                return d;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = t.GetGenericArguments()[0];
                IList l = (IList)Activator.CreateInstance(t);
                int n = r.ReadInt32();
                for (int i = 0; i < n; i++) l.Add(ReadElement(r, element));
                return l;
            }
            throw new InvalidDataException("Cannot read type " + t.FullName);
        }
    }
}
