// Part of the MQTTnet v3 stand-in: one MQTT 3.1.1 / 5 connection over TCP (CONNECT, SUBSCRIBE, UNSUBSCRIBE,
// PUBLISH at QoS 0/1/2 with their acknowledgement flows, PINGREQ keep-alive, DISCONNECT).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client.Options;
using MQTTnet.Formatter;

namespace MQTTnet.Extensions.ManagedClient
{
    internal sealed class MqttChannel : IDisposable
    {
        private static readonly TimeSpan AckTimeout = TimeSpan.FromSeconds(10);
        private readonly TcpClient tcp;
        private readonly NetworkStream stream;
        private readonly bool v5;
        private readonly object writeLock = new object();
        private readonly ConcurrentDictionary<ushort, TaskCompletionSource<bool>> pending = new ConcurrentDictionary<ushort, TaskCompletionSource<bool>>();
        private readonly HashSet<ushort> inboundQos2 = new HashSet<ushort>();
        private readonly Action<MqttApplicationMessage> received;
        private readonly Timer keepAlive;
        private int nextId;
        private volatile bool open = true;

        public bool IsOpen => open;
        public readonly TaskCompletionSource<bool> Closed = new TaskCompletionSource<bool>();

        private MqttChannel(MqttClientOptions options, Action<MqttApplicationMessage> received)
        {
            this.received = received;
            v5 = options.ProtocolVersion == MqttProtocolVersion.V500;
            tcp = new TcpClient();
            tcp.Connect(options.ChannelOptions.Server, options.ChannelOptions.Port ?? 1883);
            tcp.NoDelay = true;
            stream = tcp.GetStream();
            int seconds = (int)options.KeepAlivePeriod.TotalSeconds;
            if (seconds > 0)
                keepAlive = new Timer(_ => { try { Send(0xC0, new byte[0]); } catch (Exception) { } }, null, seconds * 500, seconds * 500);
        }

        /// <summary>Opens the TCP connection and sends CONNECT; returns once the broker accepted it (CONNACK 0).</summary>
        public static MqttChannel Connect(MqttClientOptions options, Action<MqttApplicationMessage> received)
        {
            var channel = new MqttChannel(options, received);
            try
            {
                var body = new MemoryStream();
                WriteString(body, "MQTT");
                body.WriteByte((byte)options.ProtocolVersion);
                var credentials = options.Credentials;
                byte flags = (byte)(options.CleanSession ? 0x02 : 0);
                if (credentials?.Username != null) flags |= 0x80;
                if (credentials?.Username != null && credentials.Password != null) flags |= 0x40;
                body.WriteByte(flags);
                WriteUInt16(body, (ushort)options.KeepAlivePeriod.TotalSeconds);
                // Of the MQTT 5 connect properties only session expiry is written, and any
                // properties in the CONNACK are dropped; MQTTnet puts those, such as an assigned
                // client id, into the authenticate result.
                if (channel.v5)
                {
                    var props = new MemoryStream();
                    if (options.SessionExpiryInterval > 0)
                    {
                        props.WriteByte(0x11);
                        WriteUInt16(props, (ushort)(options.SessionExpiryInterval >> 16));
                        WriteUInt16(props, (ushort)options.SessionExpiryInterval);
                    }
                    WriteLength(body, (int)props.Length);
                    props.WriteTo(body);
                }
                WriteString(body, options.ClientId ?? "");
                if ((flags & 0x80) != 0) WriteString(body, credentials.Username);
                if ((flags & 0x40) != 0) { WriteUInt16(body, (ushort)credentials.Password.Length); body.Write(credentials.Password, 0, credentials.Password.Length); }
                channel.Send(0x10, body.ToArray());

                channel.ReadPacket(out byte header, out byte[] connack);
                if (header >> 4 != 2 || connack.Length < 2 || connack[1] != 0)
                    throw new IOException("MQTT connect refused, code " + (connack.Length > 1 ? connack[1] : -1));
                new Thread(channel.ReadLoop) { IsBackground = true, Name = "MQTT reader" }.Start();
                return channel;
            }
            catch
            {
                channel.Dispose();
                throw;
            }
        }

        public Task SubscribeAsync(IEnumerable<string> topics)
        {
            ushort id = NewId();
            var body = new MemoryStream();
            WriteUInt16(body, id);
            if (v5) body.WriteByte(0);
            // Every topic is subscribed with options byte 0, so the broker sends at most QoS 0 on
            // it; MQTTnet takes the QoS from each topic filter.
            foreach (string topic in topics) { WriteString(body, topic); body.WriteByte(0); }
            return SendAndWait(0x82, id, body);
        }

        public Task UnsubscribeAsync(IEnumerable<string> topics)
        {
            ushort id = NewId();
            var body = new MemoryStream();
            WriteUInt16(body, id);
            if (v5) body.WriteByte(0);
            foreach (string topic in topics) WriteString(body, topic);
            return SendAndWait(0xA2, id, body);
        }

        /// <summary>Sends PUBLISH; completes at PUBACK (QoS 1), PUBCOMP (QoS 2), or at once (QoS 0).</summary>
        public Task PublishAsync(MqttApplicationMessage message)
        {
            int qos = message.QualityOfServiceLevel;
            var body = new MemoryStream();
            WriteString(body, message.Topic);
            ushort id = qos > 0 ? NewId() : (ushort)0;
            if (qos > 0) WriteUInt16(body, id);
            if (v5) body.WriteByte(0);
            body.Write(message.Payload, 0, message.Payload.Length);
            byte header = (byte)(0x30 | (qos << 1));
            if (qos == 0)
            {
                Send(header, body.ToArray());
                return Task.CompletedTask;
            }
            return SendAndWait(header, id, body);
        }

        public void Disconnect()
        {
            if (open) Send(0xE0, new byte[0]);
            Dispose();
        }

        private async Task SendAndWait(byte header, ushort id, MemoryStream body)
        {
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            pending[id] = done;
            Send(header, body.ToArray());
            if (await Task.WhenAny(done.Task, Task.Delay(AckTimeout)) != done.Task)
            {
                pending.TryRemove(id, out _);
                Dispose();
                throw new TimeoutException("MQTT: no acknowledgement for packet " + id);
            }
            await done.Task;
        }

        private void ReadLoop()
        {
            try
            {
                while (open)
                {
                    ReadPacket(out byte header, out byte[] body);
                    switch (header >> 4)
                    {
                        case 3: OnPublish(header, body); break;
                        case 4: case 7: case 9: case 11: Acknowledged(body); break;      // PUBACK, PUBCOMP, SUBACK, UNSUBACK
                        case 5: Send(0x62, new[] { body[0], body[1] }); break;           // PUBREC -> PUBREL
                        case 6:                                                        // PUBREL -> PUBCOMP
                            lock (inboundQos2) inboundQos2.Remove(ReadUInt16(body, 0));
                            Send(0x70, new[] { body[0], body[1] });
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
            Dispose();
        }

        private void OnPublish(byte header, byte[] body)
        {
            int qos = (header >> 1) & 3;
            int pos = 0;
            string topic = ReadString(body, ref pos);
            ushort id = 0;
            if (qos > 0) { id = ReadUInt16(body, pos); pos += 2; }
            // The MQTT 5 properties of an incoming PUBLISH are skipped and its retain and
            // duplicate flags are not read, so the handler gets only topic, payload and QoS;
            // MQTTnet also hands these on.
            if (v5) { int propsLength = ReadLength(body, ref pos); pos += propsLength; }
            byte[] payload = new byte[body.Length - pos];
            Array.Copy(body, pos, payload, 0, payload.Length);

            bool deliver = true;
            if (qos == 1) Send(0x40, new[] { (byte)(id >> 8), (byte)id });
            if (qos == 2)
            {
                lock (inboundQos2) deliver = inboundQos2.Add(id);
                Send(0x50, new[] { (byte)(id >> 8), (byte)id });
            }
            if (deliver)
                received?.Invoke(new MqttApplicationMessage { Topic = topic, Payload = payload, QualityOfServiceLevel = qos });
        }

        private void Acknowledged(byte[] body)
        {
            if (pending.TryRemove(ReadUInt16(body, 0), out var done))
                done.TrySetResult(true);
        }

        private ushort NewId()
        {
            int id = Interlocked.Increment(ref nextId) % 65535;
            return (ushort)(id == 0 ? 1 : id);
        }

        private void Send(byte header, byte[] body)
        {
            var packet = new MemoryStream();
            packet.WriteByte(header);
            WriteLength(packet, body.Length);
            packet.Write(body, 0, body.Length);
            try
            {
                lock (writeLock) packet.WriteTo(stream);
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }
        }

        private void ReadPacket(out byte header, out byte[] body)
        {
            header = ReadByte();
            int length = 0, shift = 0;
            byte b;
            do { b = ReadByte(); length |= (b & 0x7F) << shift; shift += 7; } while ((b & 0x80) != 0);
            body = new byte[length];
            for (int read = 0; read < length;)
            {
                int n = stream.Read(body, read, length - read);
                if (n <= 0) throw new IOException("MQTT connection closed");
                read += n;
            }
        }

        private byte ReadByte()
        {
            int b = stream.ReadByte();
            if (b < 0) throw new IOException("MQTT connection closed");
            return (byte)b;
        }

        private static void WriteLength(Stream s, int length)
        {
            do
            {
                byte b = (byte)(length % 128);
                length /= 128;
                if (length > 0) b |= 0x80;
                s.WriteByte(b);
            } while (length > 0);
        }

        private static int ReadLength(byte[] data, ref int pos)
        {
            int length = 0, shift = 0;
            byte b;
            do { b = data[pos++]; length |= (b & 0x7F) << shift; shift += 7; } while ((b & 0x80) != 0);
            return length;
        }

        private static void WriteUInt16(Stream s, ushort value)
        {
            s.WriteByte((byte)(value >> 8));
            s.WriteByte((byte)value);
        }

        private static ushort ReadUInt16(byte[] data, int pos) => (ushort)((data[pos] << 8) | data[pos + 1]);

        private static void WriteString(Stream s, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WriteUInt16(s, (ushort)bytes.Length);
            s.Write(bytes, 0, bytes.Length);
        }

        private static string ReadString(byte[] data, ref int pos)
        {
            int length = ReadUInt16(data, pos);
            string value = Encoding.UTF8.GetString(data, pos + 2, length);
            pos += 2 + length;
            return value;
        }

        public void Dispose()
        {
            if (!open) return;
            open = false;
            keepAlive?.Dispose();
            tcp.Close();
            foreach (var done in pending.Values) done.TrySetException(new IOException("MQTT connection closed"));
            pending.Clear();
            Closed.TrySetResult(true);
        }
    }
}
