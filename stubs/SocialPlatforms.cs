// Stands in for sign-in and saved games: Unity's Social API (UnityEngine.Social,
// UnityEngine.SocialPlatforms) and the Google Play Games plug-in (GooglePlayGames,
// GooglePlayGames.BasicApi.SavedGame). There is no account service: the one local user signs in
// at once when asked, and saved games are kept in memory (file name -> bytes).

using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser
        {
            get { return LocalUser.Shared; }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// The device's player. Not signed in until Authenticate, which succeeds at once.
    /// </summary>
    public class LocalUser : ILocalUser
    {
        internal static readonly LocalUser Shared = new LocalUser();

        private bool signedIn;

        public bool authenticated
        {
            get { return signedIn; }
        }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        private readonly ISavedGameClient savedGameClient = new InMemorySavedGameClient();

        public static PlayGamesPlatform Instance
        {
            get { return instance; }
        }

        public ILocalUser localUser
        {
            get { return LocalUser.Shared; }
        }

        public ISavedGameClient SavedGame
        {
            get { return savedGameClient; }
        }
    }

    /// <summary>
    /// Keeps the saved games in memory. Opening needs a signed-in user; commit and read need
    /// metadata that is still open (a commit closes it, as the real client does).
    /// </summary>
    internal class InMemorySavedGameClient : ISavedGameClient
    {
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            if (completedCallback == null)
            {
                return;
            }
            if (!LocalUser.Shared.authenticated)
            {
                completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (string.IsNullOrEmpty(filename))
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            completedCallback(SavedGameRequestStatus.Success, new SavedGameMetadata(filename, true));
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameMetadata open = metadata as SavedGameMetadata;
            if (open == null || !open.IsOpen || updatedBinaryData == null)
            {
                if (callback != null)
                {
                    callback(SavedGameRequestStatus.BadInputError, null);
                }
                return;
            }
            files[open.Filename] = (byte[])updatedBinaryData.Clone();
            open.Close();
            if (callback != null)
            {
                callback(SavedGameRequestStatus.Success, new SavedGameMetadata(open.Filename, false));
            }
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (completedCallback == null)
            {
                return;
            }
            SavedGameMetadata open = metadata as SavedGameMetadata;
            if (open == null || !open.IsOpen)
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            byte[] data;
            if (files.TryGetValue(open.Filename, out data))
            {
                completedCallback(SavedGameRequestStatus.Success, (byte[])data.Clone());
            }
            else
            {
                // A file that was never written reads as empty, as a fresh saved game does.
                completedCallback(SavedGameRequestStatus.Success, new byte[0]);
            }
        }
    }

    internal class SavedGameMetadata : ISavedGameMetadata
    {
        private readonly string filename;
        private bool isOpen;

        public SavedGameMetadata(string filename, bool isOpen)
        {
            this.filename = filename;
            this.isOpen = isOpen;
        }

        public string Filename
        {
            get { return filename; }
        }

        public bool IsOpen
        {
            get { return isOpen; }
        }

        public void Close()
        {
            isOpen = false;
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged
    }

    public enum SavedGameRequestStatus
    {
        Success,
        TimeoutError,
        InternalError,
        AuthenticationError,
        BadInputError
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }

        bool IsOpen { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }

    /// <summary>
    /// The changes a commit makes to a saved game's metadata. The stand-in keeps no metadata
    /// besides the file name, so an update carries nothing.
    /// </summary>
    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }
}
