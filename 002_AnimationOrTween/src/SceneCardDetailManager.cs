/*
 * Shows one card's details on the card detail screen. setData copies the card, hides both images
 * and flags a refresh. The next Update fills the labels, and later Updates keep asking
 * CompositeManager.loadTexture for the images until both report done. The close button starts the
 * out animation and sets _isClose. When reachAnimationEnd arrives, it returns to prev_scene if
 * set, otherwise to the card list when the screen was opened from there.
 */
using UnityEngine;

/// <summary>
/// カード詳細画面(UI_card_detail_Root 内の __CardDetailMgr)
/// カード一覧・デッキ・強化画面から setData で渡されたカードを表示し、閉じたら呼び出し元へ戻す。
/// </summary>
public class SceneCardDetailManager : MonoBehaviour
{
	public UILabel _name;			///< カード名(レア度)
	public UILabel _level;			///< レベル/最大レベル
	public UILabel _cost;			///< コスト
	public UILabel _attack;			///< 攻撃力
	public UILabel _deffense;		///< 防御力
	public UILabel _skill_name;		///< スキル名
	public UILabel _skill_level;	///< スキルレベル
	public UILabel _skill_text;		///< スキル説明
	public UILabel _description;	///< カード説明
	public UISprite _card_img;		///< カード画像(l_image)
	public UISprite _big_img;		///< 拡大表示の画像(card_detail_big_img)
	public UISprite _rank_icon;		///< レア度アイコン

	///< 強化画面から開いた時の戻り先(呼び出し側が setData の後に入れる)
	public SceneCompositeBase prev_scene = null;

	private pjkDeckDataCard _data = new pjkDeckDataCard();
	private bool _isCardList = false;	///< カード一覧・デッキから開いた
	private bool _updateMode = false;
	private bool _loadTexture = true;
	private bool _isClose = false;

	private readonly string _card_detail_name = "UI_card_detail_Root";

	private void Update()
	{
		// Labels are filled in Update rather than in setData, so several setData calls in one
		// frame write them only once.
		if (_updateMode)
		{
			updateLabel();
			_updateMode = false;
		}

		// 画像が届くまで毎フレーム試す(未取得なら CompositeManager がダウンロードを要求する)
		if (!_loadTexture)
		{
			// A missing sprite counts as loaded, and both sprites use the same l_image.
			bool card = (_card_img == null) || CompositeManager.loadTexture(_data.l_image, _card_img, _data.l_image_ver);
			bool big = (_big_img == null) || CompositeManager.loadTexture(_data.l_image, _big_img, _data.l_image_ver);
			// Polling stops only when both report success; a failure retries next frame.
			_loadTexture = card && big;
		}
	}

	///< 表示するカードを設定する. isCardList : カード一覧・デッキから(false は強化画面から、戻り先は prev_scene)
	public void setData(pjkDeckDataCard data, bool isCardList)
	{
		if (data == null)	return;

		// 一覧のソートで中身が入れ替わるのでコピーを持つ
		_data.copy(data);
		_isCardList = isCardList;
		if (isCardList)
		{
			// Opening from the list drops any earlier return target, so reachAnimationEnd takes
			// the list path.
			prev_scene = null;
		}
		_isClose = false;

		// 前のカードの画像は届くまで隠す
		if (_card_img != null)	_card_img.gameObject.active = false;
		if (_big_img != null)	_big_img.gameObject.active = false;
		_loadTexture = false;
		_updateMode = true;
	}

	private void updateLabel()
	{
		setText(_name, _data.name + "(" + _data.rarity_str + ")");
		setText(_level, _data.level.ToString() + "/" + _data.max_level.ToString());
		setText(_cost, _data.cost.ToString());
		setText(_attack, _data.atk.ToString());
		setText(_deffense, _data.def.ToString());
		setText(_description, _data.description);

		if (_data.isMetalGear())
		{
			// メタルギアはスキルの代わりにスロット数
			setText(_skill_name, pjkDeckSystem.getDescriptionSkillGearMessage() + _data.max_slot_count.ToString());
			setText(_skill_level, string.Empty);
			setText(_skill_text, string.Empty);
		}
		else if (_data.isSkill())
		{
			setText(_skill_name, _data.cs_name);
			setText(_skill_level, _data.cs_level.ToString() + "/" + _data.cs_max_level.ToString());
			setText(_skill_text, _data.cs_description);
		}
		else
		{
			setText(_skill_name, pjkDeckSystem.getDescriptionSkillNoneMessage());
			setText(_skill_level, string.Empty);
			setText(_skill_text, string.Empty);
		}

		if (_rank_icon != null)
		{
			string rank_image = _data.getRankImageName();
			// An empty rank image name hides the icon; otherwise the sprite is switched to that
			// name.
			_rank_icon.gameObject.active = (rank_image != string.Empty);
			if (rank_image != string.Empty)
			{
				_rank_icon.spriteName = rank_image;
			}
		}
	}

	private void setText(UILabel label, string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}

	///< 閉じるボタン. 画面をアウトアニメーションさせ、終わったら呼び出し元へ戻す
	private void closeCardDetail(GameObject _obj)
	{
		_isClose = true;
		CompositeManager.setOutAnimation(_card_detail_name);

		// The sound plays only if the pressed object carries SystemPlaySE.
		SystemPlaySE playSE = _obj.GetComponent<SystemPlaySE>();
		if (playSE != null)
		{
			playSE.playSound();
		}
	}

	///< アウトアニメーションが終わった(utlVirtualAreaAnimation から)
	private void reachAnimationEnd()
	{
		// Animation-end calls not started by closeCardDetail are ignored, and clearing the flag
		// keeps a second call from returning twice.
		if (!_isClose)	return;
		_isClose = false;

		// 強化画面 → setRetrun、カード一覧 → setCardListRetrun。デッキはそのまま(画面は出しておく)
		if (prev_scene != null)
		{
			SceneCompositeBase scene = prev_scene;
			// prev_scene is cleared before setRetrun so the next close does not reuse it.
			prev_scene = null;
			scene.setRetrun();
		}
		else if (_isCardList)
		{
			SceneCardListManager list = FindObjectOfType(typeof(SceneCardListManager)) as SceneCardListManager;
			if (list != null)
			{
				list.setCardListRetrun();
			}
		}
	}
}
