/*
 * Builds a text summary of money, owned fighters and purchase flags. When a player is signed in,
 * it writes that summary into the named saved game.
 */
using System.Collections.Generic;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

/// <summary>
/// Writes the player's money, fighters and purchases to the saved games of the signed-in player.
/// </summary>
public class GoogleCloudSavesHandler : MonoBehaviour
{
    public static GoogleCloudSavesHandler instance;

    public string SaveName = "progress";

    private void Awake()
    {
        instance = this;
    }

    public void OpenAndSave()
    {
        // Without a signed-in player nothing is saved, and the caller is not told.
        if (!Social.localUser.authenticated)
        {
            return;
        }

        ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
        // If the saved game has conflicting copies, the one with the longest playtime is kept
        // before the callback runs.
        savedGame.OpenWithAutomaticConflictResolution(SaveName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
            (SavedGameRequestStatus status, ISavedGameMetadata game) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    byte[] data = Encoding.UTF8.GetBytes(SaveText());
                    // This commits with an empty metadata update, and its result is ignored.
                    savedGame.CommitUpdate(game, new SavedGameMetadataUpdate.Builder().Build(), data,
                        (SavedGameRequestStatus commitStatus, ISavedGameMetadata committed) => { });
                }
            });
    }

    private string SaveText()
    {
        List<int> skins = new List<int>();
        // Skin numbers run from 1 through charsCount inclusive.
        for (int skin = 1; skin <= Saver.charsCount; skin++)
        {
            if (Saver.SkinIsAvailable(skin))
            {
                skins.Add(skin);
            }
        }
        // Example result:
        // "money=120;skins=1,3;ads=True;specx2=False;allchars=False;start=True;ladies=False".
        return "money=" + Saver.money + ";skins=" + string.Join(",", skins) + ";ads=" + Saver.isAdsEnabled
            + ";specx2=" + Saver.isSpecX2Bought + ";allchars=" + Saver.isAllCharsBought + ";start=" + Saver.isStartBought
            + ";ladies=" + Saver.isLadiesBought;
    }
}
