using UnityEngine;

/// <summary>
/// Signs the player in to the games service.
/// </summary>
public class GpsLogIn : MonoBehaviour
{
    public void SignIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("Signed in: " + success);
        });
    }
}
