/*
 * Results come back in three ways. Some are return values. requestGraph answers through its
 * callback with an error code, a sub-code, a string and a string map. The rest come in pairs where
 * a void request call is followed by a getter: requestFriendList with getFriendListFromPlugin, and
 * requestFacebookProfilePicture with getFacebookProfilePicture for one ID.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Facebook calls of a platform plug-in, as SEFacebookAndroid carries them out.
/// </summary>
public interface SEFacebookInterface
{
	bool isValidSession();
	void extendAccessToken();
	bool LoginWithPermission(string[] permissions);
	string getAccessToken();
	void requestGraph(string graphCommand, System.Action<enFACEBOOK_ERROR_CODE, enFACEBOOK_ERROR_SUB_CODE, string, Dictionary<string, string>> delegateResponse);
	bool publishPicture(string message, byte[] picture);
	void requestFriendList();
	Facebook_FriendData[] getFriendListFromPlugin();
	void requestFacebookProfilePicture(string facebookID, Facebook_ProfilePictureLoadInterface obj);
	Texture getFacebookProfilePicture(string facebookID);
	void friendRequestForUsers(string message, string[] facebookIDs);
	void publishStory(string message, string link, string urlPicture);
	void OpenFacebookPage(string pageID);
	void CheckFacebookPageLike(string pageID);
	void Logout();
}
