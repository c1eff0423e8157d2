// Stand-in for the MQTTnet v3 client API (v3 is not served; MQTTnet 5 needs net8+): only the types and
// members that the three Mqtt classes (001, 003) use. The work is done for real by ManagedMqttClient and
// MqttChannel in this folder, an MQTT 3.1.1/5 client over TCP.
using System;
using System.Text;
using MQTTnet.Client.Connecting;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Client.Receiving;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Formatter;

namespace MQTTnet
{
    public class MqttFactory
    {
        public IManagedMqttClient CreateManagedMqttClient() => new ManagedMqttClient();
    }

    public class MqttTopicFilter
    {
        public string Topic { get; set; }
    }

    public class MqttApplicationMessage
    {
        public string Topic { get; set; }
        public byte[] Payload { get; set; }
        /// <summary>
        /// QoS is a plain int here (0 to 2), where MQTTnet uses the MqttQualityOfServiceLevel enum;
        /// Retain and the MQTT 5 fields are absent.
        /// </summary>
        public int QualityOfServiceLevel { get; set; }
    }

    public class MqttApplicationMessageBuilder
    {
        private readonly MqttApplicationMessage message = new MqttApplicationMessage { Payload = new byte[0] };

        public MqttApplicationMessageBuilder WithTopic(string topic) { message.Topic = topic; return this; }
        public MqttApplicationMessageBuilder WithPayload(string payload) { message.Payload = Encoding.UTF8.GetBytes(payload ?? ""); return this; }
        public MqttApplicationMessageBuilder WithAtLeastOnceQoS() { message.QualityOfServiceLevel = 1; return this; }
        public MqttApplicationMessageBuilder WithExactlyOnceQoS() { message.QualityOfServiceLevel = 2; return this; }
        /// <summary>
        /// Build returns the one message the builder holds, so later With calls also change a
        /// message already built; MQTTnet builds a new message on each call.
        /// </summary>
        public MqttApplicationMessage Build() => message;
    }

    public static class MqttApplicationMessageExtensions
    {
        public static string ConvertPayloadToString(this MqttApplicationMessage message) =>
            message.Payload == null ? null : Encoding.UTF8.GetString(message.Payload);
    }

    public class MqttApplicationMessageReceivedEventArgs : EventArgs
    {
        public MqttApplicationMessageReceivedEventArgs(MqttApplicationMessage message) { ApplicationMessage = message; }
        public MqttApplicationMessage ApplicationMessage { get; }
    }
}

namespace MQTTnet.Formatter
{
    public enum MqttProtocolVersion
    {
        V311 = 4,
        V500 = 5
    }
}

namespace MQTTnet.Client.Options
{
    public class MqttClientOptions
    {
        public string ClientId { get; set; } = Guid.NewGuid().ToString("N");
        public MqttProtocolVersion ProtocolVersion { get; set; } = MqttProtocolVersion.V311;
        public MqttClientTcpOptions ChannelOptions { get; set; }
        public bool CleanSession { get; set; } = true;
        public TimeSpan KeepAlivePeriod { get; set; } = TimeSpan.FromSeconds(15);
        public MqttClientCredentials Credentials { get; set; }
        public uint SessionExpiryInterval { get; set; }
    }

    public class MqttClientTcpOptions
    {
        public string Server { get; set; }
        public int? Port { get; set; }
    }

    public class MqttClientCredentials
    {
        public string Username { get; set; }
        public byte[] Password { get; set; }
    }
}

namespace MQTTnet.Client.Connecting
{
    public class MqttClientAuthenticateResult
    {
        public int ResultCode { get; set; }
    }

    public class MqttClientConnectedEventArgs : EventArgs
    {
        public MqttClientConnectedEventArgs(MqttClientAuthenticateResult result) { AuthenticateResult = result; }
        public MqttClientAuthenticateResult AuthenticateResult { get; }
    }

    public class MqttClientConnectedHandlerDelegate
    {
        internal readonly Action<MqttClientConnectedEventArgs> Handler;
        public MqttClientConnectedHandlerDelegate(Action<MqttClientConnectedEventArgs> handler) { Handler = handler; }
    }
}

namespace MQTTnet.Client.Disconnecting
{
    /// <summary>
    /// Carries no data, unlike MQTTnet's, which reports among other things the exception and
    /// whether the client was connected.
    /// </summary>
    public class MqttClientDisconnectedEventArgs : EventArgs
    {
    }

    public class MqttClientDisconnectedHandlerDelegate
    {
        internal readonly Action<MqttClientDisconnectedEventArgs> Handler;
        public MqttClientDisconnectedHandlerDelegate(Action<MqttClientDisconnectedEventArgs> handler) { Handler = handler; }
    }
}

namespace MQTTnet.Client.Receiving
{
    public class MqttApplicationMessageReceivedHandlerDelegate
    {
        internal readonly Action<MqttApplicationMessageReceivedEventArgs> Handler;
        public MqttApplicationMessageReceivedHandlerDelegate(Action<MqttApplicationMessageReceivedEventArgs> handler) { Handler = handler; }
    }
}
