using UnityEngine;

/// <summary>
/// NGUI 2D动画 可配时间
/// </summary>
public class UI2DSpriteAnimationByTime : MonoBehaviour
{
	public bool endDeactive;
	
	//资源播放帧
	public Sprite[] frames;
	
	//每帧的播放时长
	public float[] playTime;
	/// <summary>
	/// This is a countdown copy of playTime, one entry per frame, so playTime needs at least
	/// frames.Length entries.
	/// </summary>
	float[] m_playTime;
	public float m_resetTime; 
	
	public bool ignoreTimeScale = true;
	public bool loop = true;
	
	//资源单位
	private SpriteRenderer mUnitySprite;
	//gui 展示单位
	private UI2DSprite mNguiSprite;
	
	private int mIndex = 0;
	
	private float mUpdate = 0.0f;
	
	/// <summary>
	/// Is the animation actively playing?
	/// <returns> true是：播放，false否：暂停 .
	/// </returns>
	/// </summary>
	
	public bool isPlaying { get { return enabled; } }
	
	/// <summary>
	/// Play the sprite animation.
	/// </summary>
	
	public void Play ()
	{
		//播放资源不为空 && 有资源
		if (frames != null && frames.Length > 0) 
		{
			enabled = true ;
			
			//刷新资源
			UpdateSprite();
		}
	}
	
	/// <summary>
	/// Pause playing the animation.
	/// </summary>
	public void Pause () { enabled = false; }
	
	/// <summary>
	/// Reset the animation to the beginning.
	/// </summary>
	
	public void ResetToBeginning ()
	{
		// This does not change enabled, so a stopped animation shows frame 0 but stays paused.
		mIndex = 0;
		UpdateSprite();
		for (int i=0;i<playTime.Length;i++)
		{
			m_playTime[i]=playTime[i];
		}
	}

	/// <summary>
	/// Start playing the animation right away.
	/// </summary>
	void Start()
	{
		// 播放动画
		Play() ;
		// Play runs before this allocation, but Update reads m_playTime only from the next frame
		// on.
		m_playTime=new float[playTime.Length];
		for (int i=0;i<playTime.Length;i++)
		{
			m_playTime[i]=playTime[i];
		}
		
		// The animation restarts from frame 0 every m_resetTime seconds, whatever frame is
		// showing.
		if(m_resetTime > 0)
			InvokeRepeating("ResetToBeginning",m_resetTime,m_resetTime);
	}
	
	/// <summary>
	/// Advance the sprite animation process.
	/// </summary>
	
	// 一帧调用一次
	void Update ()
	{
		// 正在播放
		if ( isPlaying)
		{
			//没有资源空
			if ( frames == null || frames.Length == 0)
			{
				//动画失效了
				enabled = false;
				
			}else{
				
				// With ignoreTimeScale, NGUI's RealTime keeps the animation running when
				// Time.timeScale is 0.
				m_playTime[mIndex]-=ignoreTimeScale?RealTime.deltaTime:Time.deltaTime;
				//根据每帧的播放时长来播放下一帧
				if(m_playTime[mIndex]<0)
				{
					int newIndex = mIndex + 1;
					// 如果不需要循环，而且index out of range 0 - length
					if (!loop && (newIndex<0 || newIndex>=frames.Length) ) 
					{
						// 停止播放
						if(endDeactive)this.gameObject.SetActive(false);
						else
							enabled = false;
					}
					else 
					{
						// The finished frame's time is restored before moving on, and any
						// overshoot below zero is dropped. With playTime {0.1, 0.2}, frame 0 shows
						// about 0.1 s, then frame 1 about 0.2 s.
						m_playTime[mIndex] = playTime[mIndex];
						// 更换下一帧的图标
						mIndex = NGUIMath.RepeatIndex(newIndex, frames.Length);
						UpdateSprite();
					}	
					
					
				}
			}
		}
	}
	
	/// <summary>
	/// Change the sprite sprite based on the animation's current frame.
	/// </summary>
	
	private void UpdateSprite ()
	{
		// Components are looked up once, and SpriteRenderer wins over UI2DSprite when both exist.
		if (mUnitySprite == null && mNguiSprite == null)
		{
			mUnitySprite  = GetComponent<SpriteRenderer>();
			mNguiSprite = GetComponent<UI2DSprite>();
			
			// 没有图标资源，停止动画
			if (mUnitySprite == null && mNguiSprite == null)
			{
				if(endDeactive)this.gameObject.SetActive(false);
				else
				enabled = false;
				return; 
			}
		}

		if (mUnitySprite!=null)
		{
			mUnitySprite.sprite  = frames[mIndex];
		}
		else if (mNguiSprite!=null)
		{
				// 设置下一帧的图标
			mNguiSprite.nextSprite = frames[mIndex];
		}
	}
}
