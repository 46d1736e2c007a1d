// Stand-in for the platform's Velletra.Comm network and REST API: real HTTP through HttpClient, written from src's callers.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Velletra.Base.ProcessSys;
using Velletra.Base.Scheduler;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm
{
    public class NetworkStringResponse
    {
        public int code;
        public string yield;
    }

    public interface INetworkRequest
    {
        float Timeout { get; set; }
        string Accept { get; set; }
        void AddHeader(string name, string value);
        Task<NetworkStringResponse> RunAsyncString(IProcessFeedback feedback);
    }

    public interface INetworkRequestImplementation
    {
        INetworkRequest Get(Uri uri);
        INetworkRequest Post(Uri uri, string body);
        INetworkRequest Put(Uri uri, string body);
        INetworkRequest Patch(Uri uri, string body);
        INetworkRequest Delete(Uri uri);
    }

    // Requests complete on the scheduler: the response (or failure) is handed over when the host pumps it.
    public class HttpNetworkRequestImplementation : INetworkRequestImplementation
    {
        private readonly IScheduler scheduler;
        private readonly HttpClient client;

        public HttpNetworkRequestImplementation(IScheduler scheduler)
        {
            this.scheduler = scheduler;
            client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        }

        public INetworkRequest Get(Uri uri) => new HttpNetworkRequest(scheduler, client, HttpMethod.Get, uri, null);
        public INetworkRequest Post(Uri uri, string body) => new HttpNetworkRequest(scheduler, client, HttpMethod.Post, uri, body);
        public INetworkRequest Put(Uri uri, string body) => new HttpNetworkRequest(scheduler, client, HttpMethod.Put, uri, body);
        public INetworkRequest Patch(Uri uri, string body) => new HttpNetworkRequest(scheduler, client, HttpMethod.Patch, uri, body);
        public INetworkRequest Delete(Uri uri) => new HttpNetworkRequest(scheduler, client, HttpMethod.Delete, uri, null);
    }

    // One request: Timeout in seconds (<= 0: none); any HTTP status comes back as code, transport failures and time-outs throw.
    public class HttpNetworkRequest : INetworkRequest
    {
        private readonly IScheduler scheduler;
        private readonly HttpClient client;
        private readonly HttpMethod method;
        private readonly Uri uri;
        private readonly string body;
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public HttpNetworkRequest(IScheduler scheduler, HttpClient client, HttpMethod method, Uri uri, string body)
        {
            this.scheduler = scheduler;
            this.client = client;
            this.method = method;
            this.uri = uri;
            this.body = body;
        }

        public float Timeout { get; set; } = 100;
        public string Accept { get; set; }

        public void AddHeader(string name, string value) => headers.Add(new KeyValuePair<string, string>(name, value));

        public Task<NetworkStringResponse> RunAsyncString(IProcessFeedback feedback)
        {
            var done = new TaskCompletionSource<NetworkStringResponse>();
            SendAsync().ContinueWith(t => scheduler.InsertTaskImmediate(() =>
            {
                if (t.IsFaulted) done.SetException(t.Exception.InnerExceptions);
                else done.SetResult(t.Result);
            }, $"{method} {uri}"));
            return done.Task;
        }

        private async Task<NetworkStringResponse> SendAsync()
        {
            using var req = new HttpRequestMessage(method, uri);
            if (body != null)
                req.Content = new StringContent(body, Encoding.UTF8, "application/json");
            if (Accept != null)
                req.Headers.TryAddWithoutValidation("Accept", Accept);
            foreach (var h in headers)
            {
                if (req.Headers.TryAddWithoutValidation(h.Key, h.Value) || req.Content == null)
                    continue;
                req.Content.Headers.Remove(h.Key);
                req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }

            using var cts = Timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(Timeout)) : new CancellationTokenSource();
            try
            {
                using var resp = await client.SendAsync(req, cts.Token);
                return new NetworkStringResponse { code = (int)resp.StatusCode, yield = await resp.Content.ReadAsStringAsync(cts.Token) };
            }
            catch (OperationCanceledException) when (cts.IsCancellationRequested)
            {
                throw new TimeoutException($"{method} {uri} timed out after {Timeout} s");
            }
        }
    }
}

namespace Velletra.Comm.Comm.RestApi
{
    public class ErrorInfo
    {
        public ErrorInfo(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    // POSTs an OperationCollection as protobuf JSON to {endpoint}/rooms/{roomId}/journal/operations; a non-2xx answer throws.
    public class RestRoomDataCommunicationV2
    {
        private readonly string endpoint;
        private readonly INetworkRequestImplementation impl;

        public RestRoomDataCommunicationV2(string endpoint, INetworkRequestImplementation impl)
        {
            this.endpoint = endpoint;
            this.impl = impl;
        }

        public async Task PostRoomJournalOperationCollectionAsync(string roomId, OperationCollection ops)
        {
            var uri = new Uri(endpoint.TrimEnd('/') + "/rooms/" + Uri.EscapeDataString(roomId) + "/journal/operations");
            var req = impl.Post(uri, JsonFormatter.Default.Format(ops));
            req.Accept = "application/json";
            var resp = await req.RunAsyncString(null);
            if (resp.code < 200 || resp.code > 299)
                throw new HttpRequestException($"POST {uri} answered {resp.code}: {resp.yield}");
        }
    }
}
