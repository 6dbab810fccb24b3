/*
 * Drives one card cell in a list: it holds a pjkDeckDataCard and, from Unity's per-frame Update,
 * writes the card's level, cost, attack, defense, name and skill into child UILabels found by
 * path, fills a campaign text row, and keeps trying to load the card and rarity images. Assigning
 * Data starts all of this. resetTexture hides the old image, and raising updateMode and
 * _updataCampaign makes the next Update rewrite the labels and campaign text once before clearing
 * those flags. loadTextureFlg is shared with the owning list, which clears it to force an image
 * reload; loadTexture retries every frame until it is set. The checkbox and evolution flag are
 * read in Start, so checkbox calls before Start find no checkbox.
 */
using UnityEngine;

/// <summary>
/// カードComponentデータクラス
/// </summary>
public class CardComponentData : MonoBehaviour
{
	/// <summary>
	/// キャンペーン項目のオブジェクト
	/// </summary>
	public GameObject campainItem;
	
	/// <summary>
	/// キャンペーン項目のテキスト01表示オブジェクト
	/// </summary>
	public GameObject campainText01;
	
	/// <summary>
	/// キャンペーン項目のテキスト02表示オブジェクト
	/// </summary>
	public GameObject campainText02;
	
	/// <summary>
	/// チェックボックスコンポーネント
	/// </summary>
	private UICheckbox _checkbox;

	/// <summary>
	/// 進化フラグ
	/// </summary>
	private bool _isEvolution;
	
	/// <summary>
	/// テクスチャ読込み完了フラグ
	/// </summary>
	public bool loadTextureFlg = false;
	
	/// <summary>
	/// データ
	/// </summary>
	[SerializeField]
	private pjkDeckDataCard data = new pjkDeckDataCard();

	/// <summary>
	/// データ更新モード
	/// </summary>
	public bool updateMode = true;

	/// <summary>
	/// キャンペーン更新モード
	/// </summary>
	private bool _updataCampaign = true;

	//-----------------------------------
	// 初期化. //
	//-----------------------------------
	private void Start ()
	{
		// チェックボックスの取得
		_checkbox = gameObject.GetComponentInChildren<UICheckbox>();
		
		// 進化フラグ
		_isEvolution = CompositeManager.IsEvolution();
		
		// Cleared so that loadTexture, which every Update calls, starts trying to load the images.
		loadTextureFlg = false;
	}
	
	//-----------------------------------
	// データを元に表示を更新する。
	//-----------------------------------
	/// <summary>
	/// 更新処理
	/// </summary>
	public virtual void Update ()
	{
		//--------------------
		// データを更新する。
		if (updateMode)
		{
			// These four write numbers into each group's value_text label; a missing path quietly
			// leaves that label unchanged.
			updateLevel();
			updateCost();
			updateAttack();
			updateDeffense();

			// 名前の更新
			string baceName = data.name + "(" + data.rarity_str + ")";
			// The name label gets the name followed by the rarity text in parentheses, e.g. name
			// "A" with rarity_str "R" gives "A(R)". This replaces the plain name that
			// CardComponentList writes right after assigning Data.
			updateStrLabel("name/Name", baceName);

			// スキル名
			if(!data.isMetalGear() && data.isSkill())
			{
				// Skill rows are filled only for cards that are not metal gear and have a skill:
				// the level goes to skill_lv/value_text, the skill name to skill/type_text, and
				// the skill_lv caption is shown.
				updateSkillLevel();
				setActiveText("skill_lv/type_text", true);
				updateStrLabel("skill/type_text", data.cs_name);
				updateStrLabel("skill/value_text", string.Empty);
			}
			else
			{
				// Otherwise every skill text is blanked and the level caption hidden, so a cell
				// reused for another card keeps nothing of the previous card's skill.
				updateStrLabel("skill/type_text", string.Empty);
				updateStrLabel("skill/value_text", string.Empty);
				setActiveText("skill_lv/type_text",false);
				updateStrLabel("skill_lv/value_text", string.Empty);
			}
			
			// Cleared so labels are written once per Data assignment rather than every frame; the
			// Data setter raises it again.
			updateMode = false;
		}
		
		//--------------------
		// キャンペーン
		if (_updataCampaign)
		{
			// setCampainText clears _updataCampaign itself on every path, including missing
			// references, so this also runs once per assignment.
			setCampainText();
		}

		//--------------------
		// 画像を読み込む。
		loadTexture();
	}

	//-----------------------------------
	// テクスチャを初期化する。
	//-----------------------------------
	public void resetTexture()
	{
		// With no image name nothing is reset: the previous sprite and loadTextureFlg stay as they
		// are.
		if(string.IsNullOrEmpty(data.image))
		{
			return;
		}

		// The card sprite is looked for first as a direct child "card", then as "card_img/card";
		// if neither exists the reset ends here and the rank icon is left alone too.
		Transform childTrans = gameObject.transform.FindChild("card");
		if (childTrans == null)
		{
			Transform card_img = gameObject.transform.FindChild("card_img");
			if (card_img == null)
			{
				return;
			}

			childTrans = card_img.FindChild("card");
			if (childTrans == null)
			{
				return;
			}
		}
		
		UISprite sprite = childTrans.GetComponent<UISprite>();
		if (sprite == null)
		{
			return;
		}
		
		// Hiding the sprite and clearing the flag makes loadTexture fetch the new card's image
		// instead of showing the old one; the thumbnail path in loadTexture shows the sprite
		// again.
		sprite.gameObject.active = false;
		loadTextureFlg = false;

		//--------------------
		// レア度表示初期化
		childTrans = gameObject.transform.FindChild("rank_icon");
		// The rank icon uses the same two-step lookup, first "rank_icon", then
		// "card_img/rank_icon".
		if (childTrans == null)
		{
			Transform rank_icon = gameObject.transform.FindChild("card_img");
			if (rank_icon == null)
			{
				return;
			}
			
			childTrans = rank_icon.FindChild("rank_icon");
			if (childTrans == null)
			{
				return;
			}
		}
		
		childTrans.gameObject.active = false;
		
		sprite = childTrans.GetComponent<UISprite>();
		// The icon was hidden above and is shown again only when the card has a rank image name.
		string rank_image = data.getRankImageName();
		if (rank_image != string.Empty)
		{
			sprite.spriteName = rank_image;
			childTrans.gameObject.active = true;
		}
	}

	//-----------------------------------
	// テクスチャを読み込む。
	//-----------------------------------
	public void loadTexture()
	{
		// Once the card image is in place this returns at once, so the rarity sprite below is also
		// left alone until the flag is cleared again.
		if (loadTextureFlg)
		{
			return;
		}
		
		//--------------------
		// カード
		UISprite sprite = CompositeManager.getSprite(gameObject.name, "card_img/card");
		// Unlike resetTexture, this finds sprites through CompositeManager by this object's name
		// and the fixed card_img paths.
		if (sprite != null)
		{
			// A ready thumbnail texture goes straight into the sprite and ends loading. Otherwise
			// CompositeManager.loadTexture is asked for the image by name and version, and only a
			// true return sets the flag, so a false return is retried next frame.
			if(data._thumbTex != null)
			{
				utlUIReplaceSprite.replace(sprite, data._thumbTex);
				sprite.gameObject.active = true;

				loadTextureFlg = true;
			}
			else
			{
				if (CompositeManager.loadTexture(data.image, sprite, data.image_ver))
				{
					loadTextureFlg = true;
				}
			}
		}
		
		//--------------------
		// レアリティ
		UISprite rarity_sprite = CompositeManager.getSprite(gameObject.name, "card_img/rank_icon");
		if (rarity_sprite != null)
		{
			string rarity_fileName = data.getRankImageName();
			// Without a rank image name the icon is hidden and the method returns.
			if (rarity_fileName == string.Empty)
			{
				rarity_sprite.gameObject.active = false;
				return;
			}
			
			rarity_sprite.spriteName = rarity_fileName;
			rarity_sprite.OnUpdate();
			
			rarity_sprite.gameObject.active = true;
		}
	}

	//-----------------------------------
	// テキストの参照を設定する。
	//-----------------------------------
	/// <summary>
	/// テキストの表示を設定する。
	/// </summary>
	/// <param name="name_parent">名前</param>
	/// <param name="flag">表示フラグ</param>
	private void setActiveText(string name_parent, bool flag)
	{
		if (gameObject == null)
		{
			return;
		}
		
		if (gameObject.transform == null)
		{
			return;
		}

		// Each lookup step returns quietly on a miss, so a cell prefab without this path simply
		// skips the change.
		Transform childTrans_parent = gameObject.transform.FindChild(name_parent);
		if (childTrans_parent == null)
		{
			return;
		}
		GameObject obj_parent = childTrans_parent.gameObject;
		if (obj_parent == null)
		{
			return;
		}

		CompositeManager.setActive(obj_parent, flag);
	}

	/// <summary>
	/// 数値ラベルの表示を更新する。
	/// </summary>
	/// <param name="name">名前</param>
	/// <param name="value">値</param>
	private void updateLabel ( string name, int value )
	{
		if ( gameObject==null ) return;
		if ( gameObject.transform==null ) return;

		// name picks a group child such as "lv", and the number goes into that group's value_text
		// label, e.g. updateLabel("cost", 12) sets cost/value_text to "12".
		Transform childTrans_parent = gameObject.transform.FindChild(name);
		if ( childTrans_parent==null ) return;
		GameObject obj_parent = childTrans_parent.gameObject;
		if ( obj_parent==null ) return;

		Transform childTrans = obj_parent.transform.FindChild("value_text");
		if (childTrans == null) return;

		GameObject obj = childTrans.gameObject;
		if (obj == null) return;

		// ラベルの参照を取得する。
		UILabel label = obj.GetComponent<UILabel>();
		if (label == null) return;
		label.text = value.ToString();
	}

	/// <summary>
	/// インスペクタで設定された経路を基に、表示を更新する。
	/// </summary>
	/// <param name="name">経路</param>
	/// <param name="value">値</param>
	public void updateStrLabel(string name, string value)
	{
		if ( gameObject==null ) return;
		if ( gameObject.transform==null ) return;

		// name is the full child path such as "name/Name"; unlike updateLabel, no value_text is
		// appended.
		Transform childTrans = gameObject.transform.FindChild(name);
		if ( childTrans==null ) return;

		GameObject obj = childTrans.gameObject;
		if (obj == null) return;
		
		// ラベルの参照を取得する。
		UILabel label = obj.GetComponent<UILabel>();
		if (label == null) return;
		label.text = value;
	}

	//-----------------------------------
	// 当たり判定を更新する。
	//-----------------------------------
	/// <summary>
	/// 当たり判定の更新
	/// </summary>
	/// <param name="name">経路</param>
	/// <param name="value">有効フラグ</param>
	public void updateCollision(string name, bool value)
	{
		if ( gameObject==null ) return;
		if ( gameObject.transform==null ) return;

		Transform childTrans = gameObject.transform.FindChild(name);
		if ( childTrans==null ) return;

		GameObject obj = childTrans.gameObject;
		if (obj == null) return;

		// Only the BoxCollider is toggled; the object itself stays visible.
		BoxCollider bc = obj.GetComponent<BoxCollider>();
		if (bc == null) return;
		bc.enabled = value;
	}

	/// <summary>
	/// レベルを更新する。
	/// </summary>
	private void updateLevel()
	{
		updateLabel("lv", data.level);
	}

	/// <summary>
	/// Costを更新する。
	/// </summary>
	private void updateCost()
	{
		updateLabel("cost", data.cost);
	}

	/// <summary>
	/// 攻撃力を更新する。
	/// </summary>
	private void updateAttack()
	{
		updateLabel("atk", data.atk);
	}

	/// <summary>
	/// 防御力を更新する。
	/// </summary>
	private void updateDeffense()
	{
		updateLabel("def", data.def);
	}
	
	/// <summary>
	/// スキルレベルを更新する。
	/// </summary>
	private void updateSkillLevel()
	{
		updateLabel("skill_lv", data.cs_level);
	}
	
	/// <summary>
	/// 無効化
	/// </summary>
	public void setDisable()
	{
		// Only the name label is cleared; the other labels and images keep their values.
		updateStrLabel("name/Name", string.Empty);
	}
	
	/// <summary>
	/// 当たり判定を更新する。
	/// </summary>
	public void updateButtonCollision()
	{
		// This always enables the collider; CardComponentList turns it off per cell for metal gear
		// in the owned list.
		updateCollision("action_btn", true);
	}

	/// <summary>
	/// データの Get/Set
	/// </summary>
	public pjkDeckDataCard Data
	{
		get { return data; }
		set
		{
			// Assigning Data triggers the whole redraw: images are reset right away, and labels
			// and campaign text are rewritten by the next Update.
			data = value;

			// テクスチャ初期化
			resetTexture();

			// 表示の更新を要求する。
			updateMode = true;
			
			// キャンペーンの再設定
			_updataCampaign = true;
		}
	}
	
	/// <summary>
	/// リーダー設定ボタンのステータスを更新する
	/// </summary>
	public void setLeaderButton()
	{
		// リーダー設定ボタンステータス
		Transform childTrans = gameObject.transform.FindChild("action_btn");
		if (childTrans == null)
		{
			return;
		}
		
		GameObject obj = childTrans.gameObject;
		if (obj == null)
		{
			return;
		}
		
		// メタルギアフラグ
		bool leaderFlag = !data.isMetalGear();

		// Without a UILabel under the button nothing changes, including the enabled state.
		UILabel btnText = obj.GetComponentInChildren<UILabel>();
		if (btnText == null)
		{
			return;
		}

		if (leaderFlag)
		{
			// Both branches send OnEnable or OnDisable as a message, set enabled on every
			// MonoBehaviour of the button to leaderFlag, and take the caption from
			// CompositeTextManager. Metal gear cards therefore get the disabled state.
			obj.SendMessage("OnEnable");
			MonoBehaviour[] components = obj.GetComponents<MonoBehaviour>();
			foreach (MonoBehaviour component in components)
			{
				component.enabled = leaderFlag;
			}

			btnText.text = CompositeTextManager.getLeaderCardEnableText();
		}
		else
		{
			obj.SendMessage("OnDisable");
			
			btnText.text = CompositeTextManager.getLeaderCardUnableText();

			MonoBehaviour[] components = obj.GetComponents<MonoBehaviour>();
			foreach (MonoBehaviour component in components)
			{
				component.enabled = leaderFlag;
			}
		}
	}
	
	/// <summary>
	/// チェックボックスのフラグをセットする
	/// </summary>
	/// <param name='bFlag'>
	/// チェックするかどうか
	/// </param>
	public void setCheckBoxFlag(bool bFlag)
	{
		// Does nothing before Start has found the checkbox, or when the cell has none.
		if (_checkbox != null)
		{
			// チェックフラグ
			_checkbox.isChecked = bFlag;
		}
	}
	
	/// <summary>
	/// チェックボックスのフラグをセットする
	/// </summary>
	/// <param name='bFlag'>
	/// チェックするかどうか
	/// </param>
	private void setCheckBox(bool bFlag)
	{
		// 初期化中は抜ける
		if(updateMode)
		{
			return;
		}
		
		//--------------------
		// マニュアル合成画面
		SceneCompositeManualManager sceneCompositeSell =
			FindObjectOfType(typeof(SceneCompositeManualManager)) as SceneCompositeManualManager;
		if(sceneCompositeSell)
		{
			// 進化フラグ
			if(_isEvolution)
			{
				// 進化では、一つのみチェックする。
				CompositeCardManager.resetSelectCheckFlag();
			}
			CompositeCardManager.setSelectCheckFlag(data.user_card_id, bFlag);
			
			// データの更新
			sceneCompositeSell.setCheckData(_checkbox);
		}
		
		//--------------------
		// 売却画面
		SceneCompositeSellManager sceneCompositSell =
			FindObjectOfType(typeof(SceneCompositeSellManager)) as SceneCompositeSellManager;
		if(sceneCompositSell)
		{
			CompositeCardManager.setSellCheckFlag(data.user_card_id, bFlag);
			
			// データの更新
			sceneCompositSell.setCheckData(_checkbox);
		}
		
		//--------------------
		// 合成画面
		SceneCompositeManager sceneComposite = FindObjectOfType(typeof(SceneCompositeManager)) as SceneCompositeManager;
		if(sceneComposite)
		{
			sceneComposite.setCheckData(_checkbox, bFlag);
		}
	}

	/// <summary>
	/// キャンペーン関連のテキストを設定する
	/// </summary>
	public void setCampainText()
	{
		//--------------------
		// 参照のチェック
		if (campainItem == null || campainText01 == null || campainText02 == null)
		{
			// 行自体がないので更新終了
			_updataCampaign = false;
			return;
		}
		UILabel text01 = campainText01.GetComponent<UILabel>();
		UILabel text02 = campainText02.GetComponent<UILabel>();
		if (text01 == null || text02 == null)
		{
			// 行自体がないので更新終了
			_updataCampaign = false;
			return;
		}
		
		//--------------------
		// カウンタ初期化
		CompositeManager.setActive(campainItem, true);
		int countNum = 0;
		
		//--------------------
		// 経験値キャンペーンチェック
		bool isExpCampaign = checkCampaignTarget(CompositeTextManager.getFusionExpCampaignTarget());
		// 価格キャンペーンチェック
		bool isCostCampaign = checkCampaignTarget(CompositeTextManager.getFusionPriceCampaignTarget());
		
		//--------------------
		// 経験値
		if (isExpCampaign == true)
		{
			string expText = CompositeTextManager.getCellCampaignText01();
			// An empty campaign text is not counted, so the row can still end up hidden even when
			// the card qualifies.
			if (!string.IsNullOrEmpty(expText))
			{
				text01.text = expText;
				countNum += 1;
			}
		}
		
		//--------------------
		// 価格
		if (isCostCampaign == true)
		{
			// 経験値が表示されていない場合は、text01にセットする
			string costText = CompositeTextManager.getCellCampaignText02();
			if (!string.IsNullOrEmpty(costText))
			{
				// Texts fill from the top. If only the price campaign applies, countNum is 0 here,
				// so its text goes into text01 and countNum becomes 1.
				if (countNum == 0)
				{
					text01.text = costText;
				}
				else
				{
					text02.text = costText;
				}
				countNum += 1;
			}
		}
		
		//--------------------
		// 表示を整える
		if (countNum == 0)
		{
			// 表示がないので、丸ごと非表示にする
			CompositeManager.setActive(campainItem, false);
		}
		else if (countNum == 1)
		{
			// 一つのみ表示
			CompositeManager.setActive(campainText02, false);
			// With one text, text02 is hidden and text01 moves to y -115; with two, text01 moves
			// to y -101 and text02 keeps its position.
			Vector3 pos = campainText01.transform.localPosition;
			pos.y = -115.0f;
			campainText01.transform.localPosition = pos;
		}
		else if (countNum == 2)
		{
			// 二つ表示
			Vector3 pos = campainText01.transform.localPosition;
			pos.y = -101.0f;
			campainText01.transform.localPosition = pos;
		}
		
		_updataCampaign = false;
	}
	
	/// <summary>
	/// キャンペーンの対象かどうか
	/// </summary>
	/// <returns>対象ならtrue</returns>
	/// <param name="type">対象となるIDタイプ</param>
	private	bool checkCampaignTarget(CompositeTextManager.enmCampaignTarget type)
	{
		// Any other target value gives false, and so does Target_All for a card that is neither
		// chara nor metal gear.
		bool bFlag = false;
		if (type == CompositeTextManager.enmCampaignTarget.Target_All)
		{
			// 全部
			bFlag = data.isChara() || data.isMetalGear();
		}
		else if (type == CompositeTextManager.enmCampaignTarget.Target_Normal)
		{
			// 通常カード
			bFlag = data.isChara();
		}
		else if (type == CompositeTextManager.enmCampaignTarget.Target_MetalGear)
		{
			// メタルギアのみ
			bFlag = data.isMetalGear();
		}
		
		return bFlag;
	}
}
