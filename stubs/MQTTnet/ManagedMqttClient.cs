// Part of the MQTTnet v3 stand-in: the managed client. StartAsync returns at once; in the background it
// connects, reconnects after a loss, re-subscribes, and sends the publishes queued meanwhile.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client.Connecting;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Client.Receiving;

namespace MQTTnet.Extensions.ManagedClient
{
    /// <summary>
    /// Holds only ClientOptions; MQTTnet's managed options also set the reconnect delay,
    /// pending-message storage and other settings.
    /// </summary>
    public class ManagedMqttClientOptions
    {
        public MqttClientOptions ClientOptions { get; set; }
    }

    public interface IManagedMqttClient
    {
        MqttClientConnectedHandlerDelegate ConnectedHandler { get; set; }
        MqttClientDisconnectedHandlerDelegate DisconnectedHandler { get; set; }
        MqttApplicationMessageReceivedHandlerDelegate ApplicationMessageReceivedHandler { get; set; }
        Task StartAsync(ManagedMqttClientOptions options);
        Task StopAsync();
        Task SubscribeAsync(params MqttTopicFilter[] topicFilters);
        Task UnsubscribeAsync(params string[] topics);
        Task PublishAsync(MqttApplicationMessage applicationMessage);
    }

    internal class ManagedMqttClient : IManagedMqttClient
    {
        /// <summary>
        /// Fixed at one second and not settable; MQTTnet's AutoReconnectDelay defaults to five
        /// seconds.
        /// </summary>
        private static readonly TimeSpan ReconnectDelay = TimeSpan.FromSeconds(1);
        private readonly ConcurrentQueue<MqttApplicationMessage> queue = new ConcurrentQueue<MqttApplicationMessage>();
        private readonly SemaphoreSlim queued = new SemaphoreSlim(0);
        private readonly HashSet<string> topics = new HashSet<string>();
        private CancellationTokenSource stop;
        private MqttChannel channel;

        public MqttClientConnectedHandlerDelegate ConnectedHandler { get; set; }
        public MqttClientDisconnectedHandlerDelegate DisconnectedHandler { get; set; }
        public MqttApplicationMessageReceivedHandlerDelegate ApplicationMessageReceivedHandler { get; set; }

        /// <summary>
        /// A second call starts another Maintain loop and replaces stop, so StopAsync can no longer
        /// cancel the first loop; MQTTnet throws when the client is already started.
        /// </summary>
        public Task StartAsync(ManagedMqttClientOptions options)
        {
            stop = new CancellationTokenSource();
            CancellationToken token = stop.Token;
            Task.Run(() => Maintain(options.ClientOptions, token));
            return Task.CompletedTask;
        }

        public Task StopAsync()
        {
            stop?.Cancel();
            channel?.Disconnect();
            return Task.CompletedTask;
        }

        public async Task SubscribeAsync(params MqttTopicFilter[] topicFilters)
        {
            string[] added = topicFilters.Select(f => f.Topic).ToArray();
            lock (topics) topics.UnionWith(added);
            MqttChannel current = channel;
            if (current != null && current.IsOpen)
                await current.SubscribeAsync(added);
        }

        public async Task UnsubscribeAsync(params string[] removed)
        {
            lock (topics) topics.ExceptWith(removed);
            MqttChannel current = channel;
            if (current != null && current.IsOpen)
                await current.UnsubscribeAsync(removed);
        }

        public Task PublishAsync(MqttApplicationMessage applicationMessage)
        {
            queue.Enqueue(applicationMessage);
            queued.Release();
            return Task.CompletedTask;
        }

        private void Received(MqttApplicationMessage message)
        {
            try
            {
                ApplicationMessageReceivedHandler?.Handler(new MqttApplicationMessageReceivedEventArgs(message));
            }
            catch (Exception)
            {
            }
        }

        private async Task Maintain(MqttClientOptions options, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                MqttChannel current = null;
                try
                {
                    current = MqttChannel.Connect(options, Received);
                    channel = current;
                    string[] subscribed;
                    lock (topics) subscribed = topics.ToArray();
                    if (subscribed.Length > 0) await current.SubscribeAsync(subscribed);
                    ConnectedHandler?.Handler(new MqttClientConnectedEventArgs(new MqttClientAuthenticateResult()));
                    while (!token.IsCancellationRequested && current.IsOpen)
                    {
                        if (queue.TryPeek(out MqttApplicationMessage message))
                        {
                            await current.PublishAsync(message);
                            queue.TryDequeue(out _);
                        }
                        else
                        {
                            await Task.WhenAny(queued.WaitAsync(token), current.Closed.Task);
                        }
                    }
                }
                catch (Exception)
                {
                }
                if (current != null)
                {
                    current.Dispose();
                    channel = null;
                    try { DisconnectedHandler?.Handler(new MqttClientDisconnectedEventArgs()); } catch (Exception) { }
                }
                try { await Task.Delay(ReconnectDelay, token); } catch (OperationCanceledException) { }
            }
        }
    }
}
