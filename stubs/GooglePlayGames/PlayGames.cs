// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi, GooglePlayGames.BasicApi.SavedGame),
// the sign-in and cloud-save service: Activate installs it as Social.Active; it signs the player in when asked,
// keeps reported scores and achievement progress, prints what its screens would show, and keeps saved games by
// file name for the run.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Imitates Google Play Games in memory. Sign-in succeeds at once with no screen. The
    /// achievement, leaderboard and save-selection screens are written to standard output instead
    /// of being shown. Saved games live in a static dictionary for the run rather than in the
    /// player's cloud storage.
    /// </summary>
    public enum DataSource { ReadCacheOrNetwork }

    public class PlayGamesClientConfiguration
    {
        internal bool SavedGamesEnabled { get; private set; }

        public class Builder
        {
            bool _savedGames;

            public Builder EnableSavedGames()
            {
                _savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { SavedGamesEnabled = _savedGames }; }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime }
    public enum SavedGameRequestStatus { Success, AuthenticationError }
    public enum SelectUIStatus { SavedGameSelected, UserClosedUI }

    public interface ISavedGameMetadata { }

    /// <summary>The description and play time a commit would set; this stand-in keeps only the bytes.</summary>
    public class SavedGameMetadataUpdate
    {
        public class Builder
        {
            /// <summary>
            /// This stub drops the description and played time, whereas the real builder records
            /// them for the commit.
            /// </summary>
            public Builder WithUpdatedDescription(string description) { return this; }
            public Builder WithUpdatedPlayedTime(TimeSpan playedTime) { return this; }
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
        }
    }

    public interface ISavedGameClient
    {
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>The saved games of this run, by file name.</summary>
        public static Dictionary<string, byte[]> SavedGames = new Dictionary<string, byte[]>();

        public static PlayGamesPlatform Instance { get; private set; }
        public static bool DebugLogEnabled { get; set; }

        readonly LocalUser _user = new LocalUser();
        readonly Dictionary<string, long> _scores = new Dictionary<string, long>();
        readonly Dictionary<string, double> _progress = new Dictionary<string, double>();

        PlayGamesPlatform(PlayGamesClientConfiguration config)
        {
            if (config.SavedGamesEnabled) SavedGame = new SavedGameClient(_user);
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config) { Instance = new PlayGamesPlatform(config); }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
            Social.Active = Instance;
            return Instance;
        }

        static void Print(string text) { Console.WriteLine("Google Play Games: " + text); }

        public ISavedGameClient SavedGame { get; private set; }
        public ILocalUser localUser { get { return _user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (_user.authenticated)
            {
                long best;
                _scores[board] = _scores.TryGetValue(board, out best) ? Math.Max(best, score) : score;
                Print("score " + score + " reported to " + board);
            }
            callback?.Invoke(_user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (_user.authenticated)
            {
                double was;
                _progress[achievementID] = _progress.TryGetValue(achievementID, out was) ? Math.Max(was, progress) : progress;
                Print("achievement " + achievementID + " at " + progress + "%");
            }
            callback?.Invoke(_user.authenticated);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(_progress.Select(p => (IAchievement)new Achievement(p.Key, p.Value)).ToArray());
        }

        public void ShowAchievementsUI()
        {
            Print("achievements screen: " + (_progress.Count == 0 ? "none yet" : string.Join(", ", _progress.Select(p => p.Key + " " + p.Value + "%"))));
        }

        public void ShowLeaderboardUI()
        {
            Print("leaderboard screen: " + (_scores.Count == 0 ? "no scores" : string.Join(", ", _scores.Select(s => s.Key + " " + s.Value))));
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            /// <summary>
            /// Signs in at once and always reports success, with no account prompt or failure path,
            /// unlike the real sign-in.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Print("player signed in");
                callback(true);
            }
        }

        class Achievement : IAchievement
        {
            public Achievement(string id, double percent)
            {
                this.id = id;
                completed = percent >= 100.0;
            }

            public string id { get; private set; }
            public bool completed { get; private set; }
        }

        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
        }

        class SavedGameClient : ISavedGameClient
        {
            readonly LocalUser _user;
            readonly Dictionary<string, Metadata> _metadata = new Dictionary<string, Metadata>();

            public SavedGameClient(LocalUser user) { _user = user; }

            public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
                Action<SelectUIStatus, ISavedGameMetadata> callback)
            {
                // This stub always answers UserClosedUI with null metadata after listing the file
                // names, so no save is ever chosen here; the real screen lets the player pick one.
                Print(uiTitle + ": " + string.Join(", ", SavedGames.Keys.Take((int)maxDisplayedSavedGames)) + " (closed)");
                callback(SelectUIStatus.UserClosedUI, null);
            }

            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (!_user.authenticated)
                {
                    callback(SavedGameRequestStatus.AuthenticationError, null);
                    return;
                }
                Metadata game;
                if (!_metadata.TryGetValue(filename, out game)) _metadata[filename] = game = new Metadata { Filename = filename };
                callback(SavedGameRequestStatus.Success, game);
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                var game = (Metadata)metadata;
                // This stub keeps only a copy of the bytes and ignores the metadata update.
                SavedGames[game.Filename] = (byte[])updatedBinaryData.Clone();
                Print("saved game " + game.Filename + " committed, " + updatedBinaryData.Length + " bytes");
                callback(SavedGameRequestStatus.Success, game);
            }

            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
            {
                byte[] data;
                completedCallback(SavedGameRequestStatus.Success, SavedGames.TryGetValue(((Metadata)metadata).Filename, out data) ? (byte[])data.Clone() : new byte[0]);
            }
        }
    }
}
