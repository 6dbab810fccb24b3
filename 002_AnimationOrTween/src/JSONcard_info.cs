/*
 * Holds one card's parsed data. onParseEnd rewrites image names to asset-bundle names and queues
 * downloads for image and series_img at their versions. onPostLoadScene copies every field into a
 * pjkDeckDataCard, which getDeckDataCard returns; it is null before post-load. Slot info becomes
 * one entry per parsed slot, or four slots at -1 when none were sent.
 */
using System.IO;

[System.Serializable]
public class JSONcard_info : JSONbase
{
	public int user_card_id;

	public int card_id;

	public string name;

	public string description;

	public string image;

	public string l_image;

	public int level;

	public int max_level;

	public int rarity;

	public string rarity_str;

	public int element;

	public string element_str;

	public int card_type;

	public int series_no;

	public string series_img;

	public int cost;

	public int atk;

	public int def;

	public int hp;

	public int max_hp;

	public int total_exp;

	public int exp;

	public int next_exp;

	public int price;

	public int f_price;

	public int f_rate;

	public int cs_id;

	public string cs_name;

	public string cs_description;

	public int cs_level;

	public int cs_max_level;

	public int cs_total_exp;

	public int cs_exp;

	public int cs_next_exp;

	public int cs_type;

	public int cs_value;

	public int cs_area;

	public int is_new;

	public int evolution_level;

	public JSONslot_info[] slot_info_list;

	public int max_slot_count;

	/// <summary>
	/// Stays -1 when the JSON omits it; the value goes unchanged to the download request and the
	/// deck card.
	/// </summary>
	public int image_ver = -1;

	public int l_image_ver = -1;

	public int series_img_ver = -1;

	/// <summary>
	/// Rebuilt from scratch on each onPostLoadScene call.
	/// </summary>
	private pjkDeckDataCard data_card;

	public override void onPostLoadScene()
	{
		data_card = new pjkDeckDataCard();
		data_card.user_card_id = user_card_id;
		data_card.card_id = card_id;
		data_card.card_type = card_type;
		data_card.name = name;
		data_card.description = description;
		data_card.image = image;
		data_card.image_ver = image_ver;
		data_card.l_image = l_image;
		data_card.l_image_ver = l_image_ver;
		data_card.level = level;
		data_card.max_level = max_level;
		data_card.rarity = rarity;
		data_card.rarity_str = rarity_str;
		data_card.element = element;
		data_card.element_str = element_str;
		data_card.cost = cost;
		data_card.atk = atk;
		data_card.def = def;
		data_card.hp = hp;
		data_card.max_hp = max_hp;
		data_card.total_exp = total_exp;
		data_card.exp = exp;
		data_card.next_exp = next_exp;
		data_card.series_no = series_no;
		data_card.series_img = series_img;
		data_card.series_img_ver = series_img_ver;
		data_card.price = price;
		data_card.f_price = f_price;
		data_card.f_rate = f_rate;
		data_card.cs_name = cs_name;
		data_card.cs_description = cs_description;
		data_card.cs_level = cs_level;
		data_card.cs_max_level = cs_max_level;
		data_card.cs_total_exp = cs_total_exp;
		data_card.cs_exp = cs_exp;
		data_card.cs_next_exp = cs_next_exp;
		data_card.cs_type = cs_type;
		data_card.cs_value = cs_value;
		data_card.cs_area = cs_area;
		data_card.cs_id = cs_id;
		data_card.evolution_level = evolution_level;
		data_card.is_new = is_new;
		data_card.max_slot_count = max_slot_count;
		// Each slot copies only the open level from the parsed entry.
		if (slot_info_list != null && slot_info_list.Length > 0)
		{
			data_card.slot_info_list = new pjkDeckDataCard.slot_info[slot_info_list.Length];
			for (int i = 0; i < slot_info_list.Length; i++)
			{
				data_card.slot_info_list[i] = new pjkDeckDataCard.slot_info();
				data_card.slot_info_list[i].opened_level = slot_info_list[i].open_level;
			}
		}
		else
		{
			// Without slot data, four slots are created with opened_level -1.
			data_card.slot_info_list = new pjkDeckDataCard.slot_info[4];
			for (int j = 0; j < data_card.slot_info_list.Length; j++)
			{
				data_card.slot_info_list[j] = new pjkDeckDataCard.slot_info();
				data_card.slot_info_list[j].opened_level = -1;
			}
		}
	}

	public override void onParseEnd()
	{
		image = loadImageRequest(image, image_ver);
		series_img = loadImageRequest(series_img, series_img_ver);
		// l_image is renamed like the others but, unlike image and series_img, is not queued for
		// download.
		l_image = setImageName(l_image);
		base.onParseEnd();
	}

	/// <summary>
	/// Drops directory and extension and appends the asset-bundle extension; "cards/c001.png"
	/// becomes "c001" plus that extension.
	/// </summary>
	private string setImageName(string img_name)
	{
		return Path.GetFileNameWithoutExtension(img_name) + GeneralFileExtInfo._gAssetBundleExtention;
	}

	private string loadImageRequest(string img_name, int version)
	{
		string text = img_name;
		// Null or empty names are returned unchanged, and nothing is requested for them.
		if (!string.IsNullOrEmpty(text))
		{
			FileManager instance = FileManager._instance;
			text = setImageName(text);
			instance.addLoadRequestGET(text, true, version);
		}
		return text;
	}

	public pjkDeckDataCard getDeckDataCard()
	{
		return data_card;
	}
}
