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
        public static readonly ILocalUser localUser = new LocalUser();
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
    internal class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

        public ILocalUser localUser
        {
            get { return UnityEngine.Social.localUser; }
        }

        public readonly ISavedGameClient SavedGame = new SavedGameClient();
    }

    /// <summary>
    /// Keeps the saved games in memory. Opening needs a signed-in user.
    /// </summary>
    internal class SavedGameClient : ISavedGameClient
    {
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            if (UnityEngine.Social.localUser.authenticated)
            {
                completedCallback(SavedGameRequestStatus.Success, new SavedGameMetadata(filename));
            }
            else
            {
                completedCallback(SavedGameRequestStatus.AuthenticationError, null);
            }
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            files[((SavedGameMetadata)metadata).filename] = updatedBinaryData;
            callback(SavedGameRequestStatus.Success, metadata);
        }
    }

    internal class SavedGameMetadata : ISavedGameMetadata
    {
        internal readonly string filename;

        internal SavedGameMetadata(string filename)
        {
            this.filename = filename;
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum DataSource
    {
        ReadCacheOrNetwork
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public enum SavedGameRequestStatus
    {
        Success,
        AuthenticationError
    }

    public interface ISavedGameMetadata
    {
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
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
