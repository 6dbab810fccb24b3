/*
 * Constructing an instance locks input and asks the SDK to upgrade the user grade. On success it
 * unlocks input, clears JSONback_register and fully reloads the title scene; on failure it only
 * unlocks input.
 */
using System;
using Jalsato;

public class SystemJalsatoSDKUpGrage
{
	public SystemJalsatoSDKUpGrage()
	{
		SceneCommonRequest.lockEnableInput();
		Authorizer.Upgrade(Jalsato.User.UserGrade.GRADE_3, new Action<string>(onSuccess), new Action<string>(onFailure));
	}

	private void onSuccess(string args)
	{
		SceneCommonRequest.unlockEnableInput();
		JSONback_register.clear();
		GeneralLevelLoad.createFullLoader(SystemError._gTitleSceneName,true);
	}

	private void onFailure(string args)
	{
		SceneCommonRequest.unlockEnableInput();
	}

}
