/*
 * After a scene loads, fills each skill entry's deck skill, copies each one into a new array and
 * registers that array with pjkDeckSystemData; when the skill list is absent it sets the
 * no-skill-data flag instead.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONown_skill : JSONbase
{
	public JSONskill_info[] skill_info_list;
	private pjkDeckDataSkill[] skill_data_list;

	public JSONown_skill() {}

	public override void onPostLoadScene()
	{
		if(skill_info_list != null)
		{
			foreach(JSONskill_info info in skill_info_list)
			{
				// This must run before the copy loop below, because getDeckDataSkill returns the
				// object this call creates and is null until then.
				info.onPostLoadScene();
			}

			//スキルデータ
			skill_data_list = new pjkDeckDataSkill[skill_info_list.Length];
			for(int i = 0; i < skill_info_list.Length; i++)
			{
				skill_data_list[i] = new pjkDeckDataSkill();
				skill_data_list[i].copy(skill_info_list[i].getDeckDataSkill());
			}
			//リストをpjkDeckSystemDataへ設定しておく
			pjkDeckSystemData.setSkillList(skill_data_list);
		}
		else
		{
			pjkDeckSystemData._no_skill_data = true;
		}
	}
}
