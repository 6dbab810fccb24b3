/*
 * Swaps a UISprite for a utlUIMGSprite that draws a given texture through the "Mobile/MGSprite"
 * shader, and switches its parts on or off from a flag list. The static replace calls build a
 * throwaway "replacer" object that holds the texture in its own UIAtlas, then register it with
 * utlUIReplaceManager. On the next LateUpdate the replacer removes the old UISprite, gives the
 * target object an MGSprite and an atlas built from the stored texture, applies the part flags,
 * and destroys itself. All state lives on the replacer only until that single pass.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// MGSprite専用の置き換え処理
/// パーツ16分割も対応。
/// （バトル画面の1キャラ分のUVを使いまわす）
/// </summary>
public class utlUIReplaceMGSprite : MonoBehaviour {

    /// <summary>
    /// 横幅
    /// </summary>
    private float _width = 0;

    /// <summary>
    /// 縦幅
    /// </summary>
    private float _height = 0;

    /// <summary>
    /// 置き換える対象
    /// </summary>
    private UISprite _target = null;

    /// <summary>
    /// 置き換えるアトラス
    /// </summary>
    private UIAtlas _atlas = null;

    /// <summary>
    /// 対象オブジェクト
    /// </summary>
    private GameObject _targetObject = null;

    /// <summary>
    /// 16分割するかの判定フラグ
    /// </summary>
    private int[] _parts_flg_list = null;

    /// <summary>
    /// 指定したUISpriteをMGSpriteに置き換える
    /// </summary>
    /// <param name="sprite">対象</param>
    /// <param name="tex">独自画像</param>
    public static void replace(UISprite sprite, Texture2D tex, int[] parts_flg_list) {
        // Without explicit sizes, the target's current localScale x and y become the width and
        // height later written back in LateUpdate.
        replace(sprite, tex, parts_flg_list, sprite.gameObject.transform.localScale.x, sprite.gameObject.transform.localScale.y);
    }

    /// <summary>
    /// 指定したUISpriteをMGSpriteに置き換える
    /// </summary>
    /// <param name="sprite">対象</param>
    /// <param name="tex">独自画像</param>
    /// <param name="width">横幅</param>
    /// <param name="height">縦幅</param>
    public static void replace(UISprite sprite, Texture2D tex, int[] parts_flg_list, float width, float height) {
        // A null sprite exits before any replacer object is created.
        if (sprite == null) {
            return;
        }
        
        createReplace(sprite, tex, parts_flg_list, width, height);
    }

    /// <summary>
    /// マテリアルの更新
    /// </summary>
    /// <param name="sprite"></param>
    public static void updateMaterial(ref utlUIMGSprite sprite) {
        // Each call builds a fresh Material from the atlas's current main texture and leaves the
        // sprite's atlas object in place.
        if (sprite == null || sprite.atlas == null || sprite.atlas.spriteMaterial == null) {
            return;
        }

        Material mat = sprite.atlas.spriteMaterial;
        UIAtlas atlas = sprite.atlas;
        updateMaterial(ref atlas, mat.mainTexture);

        sprite.atlas = atlas;
    }

    /// <summary>
    /// マテリアルの更新（内部処理）
    /// </summary>
    /// <param name="atlas"></param>
    /// <param name="tex"></param>
    private static void updateMaterial(ref UIAtlas atlas, Texture tex) {
        // The main texture carries the image, and "_SubTex" is loaded from Resources on every
        // call.
        Material mat = new Material(Shader.Find("Mobile/MGSprite"));

        mat.mainTexture = tex;
        mat.SetTexture("_SubTex", Resources.Load("Textures/sys_tex_gearparts") as Texture2D);

        atlas.spriteMaterial = mat;
    }

    /// <summary>
    /// 置き換え機能の作成
    /// </summary>
    /// <param name="target"></param>
    private static void createReplace(UISprite target, Texture2D texture, int[] parts_flg_list, float width, float height) {
        GameObject obj = new GameObject("replacer");
        utlUIReplaceMGSprite replacer = obj.AddComponent<utlUIReplaceMGSprite>();
        replacer.setup(target, texture, parts_flg_list, width, height);

        // The replacer is created before registration, so setup has already filled its fields.
        utlUIReplaceManager.setReplacer(target.gameObject, replacer);
    }

    /// <summary>
    /// アトラスの初期化
    /// </summary>
    /// <param name="atlas"></param>
    /// <param name="texture"></param>
    private static void initAtlas(ref UIAtlas atlas, Texture2D texture) {
        // The atlas gets a single default sprite entry, with TexCoords coordinates and a new
        // MGSprite material.
        List<UIAtlas.Sprite> list = new List<UIAtlas.Sprite>();
        UIAtlas.Sprite sprite = new UIAtlas.Sprite();
        list.Add(sprite);

        updateMaterial(ref atlas, texture);
        atlas.coordinates = UIAtlas.Coordinates.TexCoords;
        atlas.spriteList = list;

    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="target"></param>
    private void setup(UISprite target, Texture2D texture, int[] parts_flg_list, float width, float height) {
        _target = target;
        _targetObject = target.gameObject;              //親のこと
        _width = width;
        _height = height;
        _parts_flg_list = parts_flg_list;

        // The atlas sits on the replacer object, so it is destroyed together with the replacer at
        // the end of LateUpdate.
        _atlas = this.gameObject.AddComponent<UIAtlas>();
        _atlas.replacement = null;

        initAtlas(ref _atlas, texture);

    }

    void LateUpdate() {

        // This only runs while a UISprite still exists on the target object.
        if (_targetObject.GetComponent<UISprite>() != null && !(_target is utlUIMGSprite)) {
            // A target that is not yet an MGSprite goes: every UISprite on the target object is
            // removed, not just the first one. Once that happens, the stored _target compares
            // equal to null in Unity, so the first branch below runs.
            while (_targetObject.GetComponent<UISprite>() != null) {
                DestroyImmediate(_targetObject.GetComponent<UISprite>());
            }
        }

        // This branch adds or reuses a utlUIMGSprite and atlas, but unlike the else branch it
        // leaves localScale unchanged.
        if (_target == null) {
            _target = _targetObject.GetComponent<utlUIMGSprite>();

            if (_target == null) {
                _target = _targetObject.AddComponent<utlUIMGSprite>();
            }

            UIAtlas atlas = _targetObject.GetComponent<UIAtlas>();

            if (atlas == null) {
                atlas = _targetObject.AddComponent<UIAtlas>();
            }

            // The texture comes from the replacer atlas's material. initAtlas then gives the
            // target atlas its own new material.
            initAtlas(ref atlas, (_atlas.spriteMaterial.mainTexture as Texture2D));

            _target.atlas = atlas;

            asignParts(_target as utlUIMGSprite, _parts_flg_list);


        } else {
            // The target is already an MGSprite here. A missing atlas is fetched or added on the
            // target object and then initialised.
            if (_target.atlas == null) {
                UIAtlas atlas = _targetObject.GetComponent<UIAtlas>();

                if (atlas == null) {
                    atlas = _targetObject.AddComponent<UIAtlas>();
                }

                initAtlas(ref atlas, (_atlas.spriteMaterial.mainTexture as Texture2D));

                _target.atlas = atlas;
            } else if (_target.atlas != _atlas) {
                // If the target object has no atlas, a new one is built. If it has one, that atlas
                // is redirected to the replacer's atlas through replacement rather than rebuilt.
                UIAtlas atlas = _targetObject.GetComponent<UIAtlas>();

                if (atlas == null) {
                    atlas = _targetObject.AddComponent<UIAtlas>();
                    initAtlas(ref atlas, (_atlas.spriteMaterial.mainTexture as Texture2D));
                    _target.atlas = atlas;
                } else {
                    _target.atlas.replacement = _atlas;

                }
            }

            // z is set to 0. For example, width 64 and height 128 give a scale of (64, 128, 0).
            _target.transform.localScale = new Vector3(_width, _height, 0);
            asignParts(_target as utlUIMGSprite, _parts_flg_list);
        }

        // Destroy takes effect at the end of the frame, so this LateUpdate runs exactly once per
        // replacer.
        GameObject.Destroy(this.gameObject);
        return;

    }

    /// <summary>
    /// 16分割の判定
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="parts_flg_list"></param>
    public static void asignParts(utlUIMGSprite sprite, int[] parts_flg_list) {
        // Index i of the list is passed to setActive as part i. For example, {1, 0} calls
        // setActive(0, 1) and then setActive(1, 0). A null list or a sprite that is not an
        // MGSprite does nothing.
        if (parts_flg_list != null && sprite != null) {
            for (int i = 0; i < parts_flg_list.Length; i++) {
                sprite.setActive(i, parts_flg_list[i]);
            }
        }
    }

}
