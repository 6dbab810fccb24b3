using UnityEngine;

/// <summary>
/// Adds clips to modelRoot_'s Animation at Start. Whenever nothing is playing, it cross-fades
/// through the names in ANIMS.
/// </summary>
public class AnimClipBinder : MonoBehaviour
{
	
	public GameObject modelRoot_;			//	追加先コンポーネント

	public LoadType			loadBy_;

	public int				clipCount_;		//	アニメクリップ登録数

	//	RESOURCES
	public string[]			fbxNames_;		//	読み込み元リソース Resources/Animation/*.fbx/.*anim

	//	ANIM_CLIP
	public AnimationClip[]	clips_;

	public enum LoadType
	{
		ANIM_CLIP=0,
		RESOURCES=1,
	}

	private Animation		anim_;
	private static readonly string[] ANIMS = new string[] { "idle", "search" };
	private int idx_ = 1;

	void Start()
	{
		if (modelRoot_ != null)
		{
			// An Animation component must exist before AddClip can register anything.
			if ( modelRoot_.animation == null )
				modelRoot_.AddComponent< Animation >();

			anim_ = modelRoot_.animation;

			if( loadBy_ == LoadType.ANIM_CLIP && clips_ != null )
			{
				foreach( AnimationClip clip in clips_ )
				{
					anim_.AddClip( clip, clip.name );
				}
			}
			else if( loadBy_ == LoadType.RESOURCES && fbxNames_ != null )
			{
				foreach( string name in fbxNames_ )
				{
					GameObject anim = Resources.Load( "Animations/" + name ) as GameObject;
					// Prefabs that lack an Animation or a default clip are skipped without notice.
					if (anim != null && anim.animation != null && anim.animation.clip != null)
					{
						AnimationClip clip = anim.animation.clip;
						anim_.AddClip(clip, clip.name);
					}
				}
			}
		}
	}

	void Update()
	{
		if (anim_ != null && !anim_.isPlaying)
		{
			// Wraps to the first name once idx_ reaches the clip count or the number of names. With
			// one clip, only "idle" is ever played.
			if (anim_.GetClipCount() <= idx_ || ANIMS.Length <= idx_)
			{
				idx_ = 0;
			}
			anim_.CrossFade(ANIMS[idx_]);
			++idx_;
		}
	}

	public Animation getAnimation()
	{
		return anim_;
	}
}
