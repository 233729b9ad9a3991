// Stand-in for the Google Play Games plug-in, a sign-in and achievement service that is not rebuilt:
// src/ only names its namespace; achievements go through UnityEngine.Social.
namespace GooglePlayGames
{
}
