/*
 * Plays a camera aim clip for one plant. getAimPlant reads the list stored in SceneMotherBaseData
 * and picks the first entry not yet complete, or else the last non-null one. playCameraAim then
 * plays the clip at that plant_no. A missing camera, clip table, plant or clip name leaves the
 * camera as it is.
 */
using UnityEngine;

/// <summary>
/// マザーベースのシーン管理(MotherBaseManager)。実績データから、まだ達成していない最初のプラント
/// (全て達成済みなら最後のプラント)を選び、カメラの照準アニメーションを再生する。
/// </summary>
public class SceneMotherBase : MonoBehaviour
{
	public Animation	_cameraAnimation = null;	// 照準アニメーションを持つカメラ(未設定なら Camera.main)
	public string[]		_aimClipName = null;		// プラントごとのクリップ名(要素番号 = plant_no)

	public void playCameraAim()
	{
		Animation anim = _cameraAnimation;
		if (anim == null && Camera.main != null)
		{
			anim = Camera.main.animation;
		}
		if (anim == null || _aimClipName == null)
		{
			return;
		}

		JSONachieve_info target = getAimPlant();
		if (target == null)
		{
			return;
		}
		if (target.plant_no < 0 || target.plant_no >= _aimClipName.Length)
		{
			return;
		}
		string clip = _aimClipName[target.plant_no];
		if (string.IsNullOrEmpty(clip))
		{
			return;
		}
		anim.Play(clip);
	}

	// 照準を合わせるプラント
	private JSONachieve_info getAimPlant()
	{
		JSONachieve_info[] list = SceneMotherBaseData._achieveList;
		if (list == null)
		{
			return null;
		}

		// Holds the latest non-null entry. Example: is_complete 1, 1 returns the second entry,
		// while an empty or all-null list returns null.
		JSONachieve_info last = null;
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i] == null)
			{
				continue;
			}
			if (list[i].is_complete == 0)
			{
				return list[i];
			}
			last = list[i];
		}
		return last;
	}
}
