using UnityEngine;

/// <summary>
/// One card object of the deck screens (a deck slot or an entry of the owned-card list). It shows
/// its data on the child labels and the card image; the model used for empty slots sets isDummy.
/// </summary>
public class pjkDeckCard : MonoBehaviour
{
	public bool isDummy = false;							///< 空きスロット用モデル
	public pjkDeckDataCard data = new pjkDeckDataCard();	///< 表示するカード

	private bool _updateLabel = true;						///< ラベルの更新要求
	private bool _loadTexture = false;						///< 画像の読み込み済み

	///< パラメータ表示の子(CardComponentData と同じ並び)
	private static readonly string[] _parameterNames = { "lv", "cost", "atk", "def" };

	void Update()
	{
		// Empty slots keep the text the deck area put on their label.
		if (isDummy)	return;
		
		if (_updateLabel) {
			setLabel("lv/value_text", pjkDeckSystem.getCardParamterLevelLabelMessage() + data.level);
			setLabel("cost/value_text", data.cost.ToString());
			setLabel("atk/value_text", data.atk.ToString());
			setLabel("def/value_text", data.def.ToString());
			setLabel("name/Name", data.name);
			_updateLabel = false;
		}
		loadTexture();
	}
	
	///< メタルギアのカードか(デッキの空きメタルギア枠も含む)
	public bool IsMetalGear()
	{
		return data.isMetalGear();
	}
	
	///< data を入れ替えた後に呼ぶ。画像を隠して、次の Update で表示し直す
	public void resetTexture()
	{
		_updateLabel = true;
		_loadTexture = false;
		
		UISprite sprite = getSprite("card_img/card");
		if (sprite != null)	sprite.gameObject.active = false;
		UISprite rank = getSprite("card_img/rank_icon");
		if (rank != null)	rank.gameObject.active = false;
	}
	
	///< パラメータの表示/非表示
	public void showParameter(bool show)
	{
		for(int i = 0; i < _parameterNames.Length; i++) {
			Transform t = transform.FindChild(_parameterNames[i]);
			if (t != null)	t.gameObject.SetActiveRecursively(show);
		}
	}
	
	private void loadTexture()
	{
		if (_loadTexture)	return;
		
		UISprite sprite = getSprite("card_img/card");
		if (sprite == null)	return;
		
		// The thumbnail held by the data is used first; otherwise the image is requested and the
		// load is tried again every frame until the resource is there.
		if (data._thumbTex != null) {
			utlUIReplaceSprite.replace(sprite, data._thumbTex);
			sprite.gameObject.active = true;
		} else if (!CompositeManager.loadTexture(data.image, sprite, data.image_ver)) {
			return;
		}
		_loadTexture = true;
		
		UISprite rank = getSprite("card_img/rank_icon");
		string rankName = data.getRankImageName();
		if (rank != null && rankName != string.Empty) {
			rank.spriteName = rankName;
			rank.gameObject.active = true;
		}
	}
	
	private UISprite getSprite(string path)
	{
		Transform t = transform.FindChild(path);
		if (t == null)	return null;
		return t.GetComponent<UISprite>();
	}
	
	private void setLabel(string path, string text)
	{
		Transform t = transform.FindChild(path);
		if (t == null)	return;
		UILabel label = t.GetComponent<UILabel>();
		if (label != null)	label.text = text;
	}
}
