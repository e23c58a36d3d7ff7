// A stand-in for the phones' game services (Unity's Social API), Unity Analytics' install id and
// UnityWebRequest, not the real services: the members that the project's scripts call. Social keeps
// a local user that the host or a test may sign in, and achievement progress in memory;
// UnityWebRequest does real HTTP through HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        bool underage { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        DateTime lastReportedDate { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalUser _user = new LocalUser();
        private static readonly Dictionary<string, SocialAchievement> _achievements = new Dictionary<string, SocialAchievement>();

        public static ILocalUser localUser { get { return _user; } }

        /// <summary>
        /// The account that the next Authenticate signs in; without one, signing in fails.
        /// </summary>
        public static void SetAccount(string id, string userName)
        {
            _user.account = id;
            _user.accountName = userName;
        }

        public static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            if (_user.authenticated)
            {
                _achievements[id] = new SocialAchievement { id = id, percentCompleted = progress, lastReportedDate = DateTime.UtcNow };
            }
            callback(_user.authenticated);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(_user.authenticated ? new List<SocialAchievement>(_achievements.Values).ToArray() : new IAchievement[0]);
        }

        private class LocalUser : ILocalUser
        {
            public string account;
            public string accountName;

            public string userName { get; private set; } = "";
            public string id { get; private set; } = "";
            public bool authenticated { get; private set; }
            public bool underage { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = account != null;
                if (authenticated)
                {
                    id = account;
                    userName = accountName;
                }
                callback(authenticated);
            }
        }

        private class SocialAchievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public DateTime lastReportedDate { get; set; }
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class AnalyticsSessionInfo
    {
        /// <summary>
        /// Made once per install and kept with PlayerPrefs.
        /// </summary>
        public static string userId
        {
            get
            {
                if (!PlayerPrefs.HasKey("unity.userId"))
                {
                    PlayerPrefs.SetString("unity.userId", Guid.NewGuid().ToString("N"));
                    PlayerPrefs.Save();
                }
                return PlayerPrefs.GetString("unity.userId");
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;

        public override bool isDone { get { return task.IsCompleted; } }
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly HttpRequestMessage _message;

        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }

        private UnityWebRequest(HttpRequestMessage message)
        {
            _message = message;
        }

        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(new HttpRequestMessage(HttpMethod.Get, uri));
        }

        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            var message = new HttpRequestMessage(HttpMethod.Post, uri);
            message.Content = new StringContent(postData, Encoding.UTF8);
            message.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(contentType);
            return new UnityWebRequest(message);
        }

        public static string EscapeURL(string text)
        {
            return Uri.EscapeDataString(text);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation { task = Send() };
        }

        private async Task Send()
        {
            try
            {
                using (var response = await _client.SendAsync(_message))
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                    result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                    error = response.IsSuccessStatusCode ? null : "HTTP/1.1 " + responseCode;
                }
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
        }

        public void Dispose()
        {
            _message.Dispose();
        }
    }
}
