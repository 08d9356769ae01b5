/*
 * Runs a lucky-spin popup that multiplies the cherries earned in a round by a server-chosen
 * multiplier. Start computes a level bonus and a starting total. BtnSpin, or a confirmed BtnClose,
 * sends that total to the server through CommandManager; the reply callback stores the multiplier
 * and raises a flag that the spin coroutine polls for. The coroutine turns the wheel to an angle
 * picked for that multiplier, shows the outcome and offers a second spin priced in gems, which
 * BtnRetry and CoSpinPlay2 run against a second endpoint before switching to a share button.
 * Update drives the rim lights every frame from the shared state flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupLuckySpin : PopupBase
{
	public UILabel	_title;
	public UILabel	_currCherryCount;
	public UILabel  _levelBonusTitle;
	public UILabel	_levelBonus;
	public UILabel	_selectCount;
	public UILabel	_totalCherry;	

	public Transform _spinPlane;
	public UILabel	_infoR;
	public UILabel	_infoL;
	public UIButtonPoko	_buttonR;
	public UIButtonPoko	_buttonL;
	public UISprite _buttonLbg;
	public UIButtonPoko _buttonDiamond;
	public UILabel	_buttonTextR;
	public UILabel	_buttonTextL;
	public UILabel _price;

	public TweenPosition _spinPos;

	public UITexture _rabbit;
	public UITexture _cherryIcon;

	public UITexture _spinBg;
	public UITexture _spin;
	public UITexture _bb;

	/// <summary>
	/// Holds the last server reply; its balance fields are read after the second spin.
	/// </summary>
	private Protocol_Spin	_result;
	private Texture[] rabbit = new Texture[2];
	public UISprite[]	_light;
	public UILabel		_btnSpinText;
	public UISprite		_btnSpinBg;

	/// <summary>
	/// Set once a spin or a cancel request has begun. From then on, BtnClose and BtnSpin only close
	/// the popup, and only after playAllEnd is true.
	/// </summary>
	private bool	coSpinStart = false;
	/// <summary>
	/// Switches Update from the alternating light chase to all lights blinking together.
	/// </summary>
	private bool	playSpinEnd = false;
	/// <summary>
	/// state_result and state_result2 are polled by CoSpinPlay and CoSpinPlay2. They are set only
	/// in the success branch of their reply callbacks.
	/// </summary>
	private bool	state_result = false;
	private bool	state_result2 = false;

	private bool	playAllEnd = false;
	/// <summary>
	/// Running cherry total. Start sets it to count plus level bonus, and each successful reply
	/// multiplies it by the server multiplier, truncating to int.
	/// </summary>
	private int		resultCherry = 0;
	/// <summary>
	/// Multiplier from the last reply; it selects the wheel angle, rabbit frames, particles and
	/// sounds.
	/// </summary>
	private float	result = 0f;
	private int     levelBonus = 0;

	/// <summary>
	/// Recomputed from resultCherry after the first spin.
	/// </summary>
	private int gemCost = 5;

	private Texture	_textureCherry;
	private Texture	_textureSpinBg;
	private Texture	_textureSpin;

	private AudioClip audioSpinEnd;
	private AudioClip audioSpinEndRain;


	/// <summary>
	/// Set by BtnRetry; it stops the rabbit loop of the first spin and keeps the light chase fast.
	/// </summary>
	private bool bTryRetrySpin;

	private PopupMessage _popupShare;

	/// <summary>
	/// 0 while a post is pending, 1 after OnPost(true), -1 after OnPost(false).
	/// </summary>
	private int _successSend;
	private GameObject particle;
	private float lightTimer;
	
	public static PopupLuckySpin _instance = null;
	/// <summary>
	/// Stores the newest instance in the static _instance.
	/// </summary>
	void Awake( ) {
		_instance = this;
	}

	/// <summary>
	/// Before a spin, closing asks for confirmation, and confirming calls OnCancleSpin through the
	/// message popup's receiveObj and functionYes. After a spin has started, closing is ignored
	/// until playAllEnd.
	/// </summary>
	void BtnClose( ) {
		if( coSpinStart ) {
			if( playAllEnd ) {
				End( );
			}
		} else {
			// 종료 알림 메시지
			PopupMessage popup = TopUIManager.instance.OpenPopupMessage( "INFO", LanguagePack.GetString( "SpinCancel" ), BoxType.eImageText_OK, "Cherry" );
			popup.receiveObj = this.gameObject;
			popup.functionYes = "OnCancleSpin";
		}
	}

	/// <summary>
	/// A cancel still goes through the server with isAddCherry "0". After the reply, CoSpinPlay
	/// adds resultCherry to Global._allCherryCount and calls End. Setting coSpinStart blocks repeat
	/// presses meanwhile.
	/// </summary>
	private void OnCancleSpin( ) {
		coSpinStart = true;
		StartCoroutine( CoSpinPlay( false ) );
	}

	/// <summary>
	/// Tints the widget on in_button, if it has one, and every descendant recursively, so a whole
	/// button including its label and background changes color.
	/// </summary>
	private void SetButtonColor( GameObject in_button, Color in_color ) {
		UIWidget _widget = in_button.GetComponent< UIWidget >( );
		if( _widget != null ) {
			_widget.color = in_color;
		}

		for( int i = 0; i < in_button.transform.childCount; i++ ) {
		SetButtonColor( in_button.transform.GetChild( i ).gameObject, in_color );
		}
	}

	void BtnSpin( ) {
		if( coSpinStart ) {
			if( playAllEnd ) {
				End( );
			}
		} else {
			// The spin button's collider is reached through the label's grandparent, and the close
			// button is disabled the same way, so neither can fire again while the request and
			// animation run.
			_btnSpinText.transform.parent.parent.collider.enabled = false;

			_btnSpinText.color = new Color( .7f, .7f, .7f );
			_btnSpinBg.color = new Color( .7f, .7f, .7f );
			SetButtonColor( _buttonL.gameObject, new Color( .7f, .7f, .7f ) );

			_buttonTextL.transform.parent.parent.collider.enabled = false;
		
			coSpinStart = true;

			StartCoroutine( CoSpinPlay( true ) );
		}
	}

	void End( ) {
		// Tears the popup down and returns to the Menu scene; used after a cancel and after the
		// final close.
		PopupBaseDestroy( false );

		Global.LoadingScene( "Menu" );
	}	

	void BtnRetry( ) {
		// Retry is allowed only when the gem balance covers gemCost. The gem count is later
		// replaced by the second reply's balance, not deducted here.
		if( Global._gemCount >= gemCost ) {
			bTryRetrySpin = true;
			StartCoroutine( CoSpinPlay2( ) );
		} else {
			TopUIManager.instance.OpenGemEmpty( );
		}
	}

	/// <summary>
	/// Loads the textures and sounds the popup keeps, which OnDestroy releases, then fills the
	/// labels and computes the reward figures shown before spinning.
	/// </summary>
	void Start( ) {
		_textureCherry		= Resources.Load( "Texture/LuckySpin/cherryIcon" ) as Texture;
		_textureSpinBg		= Resources.Load( "Texture/LuckySpin/spinM" ) as Texture;
		_textureSpin		= Resources.Load( "Texture/LuckySpin/spinBg" ) as Texture;

		audioSpinEnd		= Resources.Load( "Audio/spin_result" ) as AudioClip;

		audioSpinEndRain	= Resources.Load( "Audio/cherry rain" ) as AudioClip;

		rabbit[0] = null;
		rabbit[1] = null;

		_cherryIcon.mainTexture = _textureCherry;
		_spinBg.mainTexture = _textureSpinBg;
		_spin.mainTexture = _textureSpin;

		_title.text = LanguagePack.GetString( "LuckySpinTitle" );
		_levelBonus.text = LanguagePack.GetString( "LevelBonus" );

		_buttonTextL.text = LanguagePack.GetString( "NoSpin" );

		_buttonTextR.text = LanguagePack.GetString( "Spin" );

		_buttonL.functionName = "BtnClose";

		transform.localPosition = new Vector3( 0, 0, 550 );

		PopupBaseStart( true );

		_currCherryCount.text = String.Format( "{0:N0}", Global._cherryCount );
		// The bonus rate grows linearly with level and is doubled. For example, with bunusScore1
		// 0.1, bunusScore2 0.01, level 5 and 100 cherries, the rate is (0.1 + 0.05) * 2 = 0.3, so
		// levelBonus is 30 after truncation.
		float bonus = (Global.bunusScore1 + Global._level*Global.bunusScore2)*2.0f;
		levelBonus = (int)((float)Global._cherryCount*bonus);
		_levelBonus.text = "+" + levelBonus;

		// This total is what the server request sends and what the spin multiplies.
		resultCherry = Global._cherryCount + levelBonus;

		string text = LanguagePack.GetString( "SpinJustEat" );

		text = text.Replace( "[0]", ( Global._cherryCount + levelBonus ).ToString( ) );

		_infoL.text = text;

		text = LanguagePack.GetString( "SpinTry" );
		
		text = text.Replace( "[0]", ( Global._cherryCount + levelBonus ).ToString( ) );
		text = text.Replace( "[1]", ( ( Global._cherryCount + levelBonus ) * 5 ).ToString( ) );

		_infoR.text = text;

		_buttonTextL.MakePixelPerfect( );
	}

	void BtnShare( ) {
		PopupSendYes( );
	}

	/// <summary>
	/// Disables the share button so it cannot be pressed twice, captures the screen to a file and
	/// starts the share on the next frame.
	/// </summary>
	private void PopupSendYes()
	{
		_buttonR.collider.enabled = false;
		_buttonR.color = new Color(.6f,.6f,.6f);
		
        string message;
        message = LanguagePack.GetString("PopupLuckySpin_BragMessage");
        string imageName = "screenShot.png";
        Application.CaptureScreenshot(imageName);

        StartCoroutine(CoShareSNS(message, imageName));
	}

	// Gives the screenshot at least one frame before sharing reads the file.
	private IEnumerator CoShareSNS(string message, string imageName)
	{
		yield return null;
        PlatformManager.Instance.ShareSNS(Platform.SINA, message, imageName);
	}

	/// <summary>
	/// Shows a loading indicator, closes _popupShare and resets _successSend to pending. It then
	/// polls each frame until OnPost, directly or through OnApplicationPause, sets a result.
	/// </summary>
	private IEnumerator CoKakaoStoryPost( )
	{
		DataManager.instance.ShowLoading(2f);

		_popupShare.ActionEnd( );

		yield return new WaitForSeconds( .4f );

		_successSend = 0;

		string text = Global.instance.GetString( EString.eKakaoStory_LuckSpin );

		text = text.Replace( "[0]", String.Format( "{0:N0}", resultCherry ) );


		while( true ) {
			if( _successSend != 0 ) {
				break;
			}
			yield return null;
		}
	}


    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // 오우 공유하러 간다 
        }
        else if( _successSend == 0 )
        {
            OnPost( false );
        }

    }

    public void OnPost(bool result)
	{
		// A successful post keeps share disabled, and a failed one re-enables it. In both cases
		// the left button is re-enabled and loading is hidden.
		if( result == true ) {
			_successSend = 1;
			_buttonR.collider.enabled = false;
			_buttonR.color = new Color( .6f, .6f, .6f );
		} else {
			_buttonR.collider.enabled = true;
			_buttonR.color = Color.white;

			_successSend = -1;
		}
		_buttonL.collider.enabled = true;
		_buttonL.color = Color.white;

		DataManager.instance.HideLoading( );
	}

	/// <summary>
	/// Second spin: resets the visuals left by the first result and disables both lower buttons. It
	/// requests a new multiplier with the current total, spins, then switches the popup to share
	/// and close.
	/// </summary>
	private IEnumerator CoSpinPlay2( ) {
		playSpinEnd = false;

		if( particle != null ) {
			UnityEngine.Object.Destroy( particle );
			particle = null;
		}

		_rabbit.mainTexture = Resources.Load( "Texture/LuckySpin/rb1" ) as Texture;
		_rabbit.MakePixelPerfect( );

		_bb.gameObject.SetActive( false );

		SetButtonColor( _buttonL.gameObject, new Color( .7f, .7f, .7f ) );
		_buttonL.collider.enabled = false;

		SetButtonColor( _buttonDiamond.gameObject, new Color( .7f, .7f, .7f ) );
		_buttonDiamond.collider.enabled = false;

		// The previous total becomes the current count, and the level bonus shows as zero because
		// it is already inside resultCherry.
		_currCherryCount.text = String.Format( "{0:N0}", resultCherry );
		_levelBonus.text = "+0";

		_totalCherry.text = "?";
		_selectCount.text = "?";
		_selectCount.SetDimensions( 90, 90 );

		// 서버에 결과 요청
		Dictionary< string, object > dic = new Dictionary< string, object >( );
		dic.Add( "cherry", resultCherry );
		// The reply callback multiplies resultCherry, sets result and the gem balance, and raises
		// state_result2.
		CommandManager.instance.AddCommand( "shop/drawCherry2LckySpn.privilix", dic, CommandDelegate_BonusStageResult2, true );

		while( true ) {
			if( state_result2 )
				break;

			yield return null;
		}

		// The wheel turns at constant speed until it is within leftS (720) degrees of the target,
		// then eases in. For a target of 2160 + 225 = 2385, speed is (2385 - 720) / 3 = 555
		// degrees per second, so the constant phase lasts about 3 seconds and ss starts near 0.77.
		float angle = 0f;
		float targetAngle = GetTargetAngle2( );

		float timer = 0f;
		float leftS = 720f;

		float speed = ( targetAngle - leftS ) / 3.0f;
		float ss = speed / leftS;

		float tAngle = 0;
		float tAngleDelta = 0;

		float audioAngle = 0;

		while( true ) {
			// In the ease phase, angle stays where the constant phase stopped, and tAngle is
			// lerped toward the target by sin(timer). timer grows at rate ss, which falls by 0.2
			// per second but not below 0.2. The loop ends at pi / 2, where sin is 1 and the wheel
			// sits exactly on targetAngle.
			if( targetAngle - angle < leftS ) {
				ss -= Time.deltaTime * 0.2f;
				if( ss < 0.2f ) {
					ss = 0.2f;
				}
				timer += Time.deltaTime * ss;

				if( timer >= .5f * Mathf.PI ) {
					timer = .5f * Mathf.PI;
				}

				tAngleDelta = Mathf.Lerp( angle, targetAngle, Mathf.Sin( timer ) ) - tAngle;
				tAngle += tAngleDelta;
				_spinPlane.rotation = Quaternion.Euler( Vector3.forward * tAngle );

				if( timer >= .5f * Mathf.PI ) {
					break;
				}

			} else {
				tAngleDelta = Time.deltaTime * speed;
				angle += tAngleDelta;
				tAngle = angle;
				_spinPlane.rotation = Quaternion.Euler( Vector3.forward * tAngle );
			}

			// The tick restarts only after more than 80 degrees of turn and only once the previous
			// tick has finished; audioAngle keeps growing until it can play.
			audioAngle += tAngleDelta;
			if( audioAngle > 80f ) {
				if( Global.instance._soundEffect && audio.isPlaying==false) {
					audioAngle = 0;
					audio.Play( );
				}
			}

			yield return null;
		}

		_selectCount.text = result.ToString( );
		if( result < 1f ) {
			_selectCount.SetDimensions( 50, 50 );
		} else {
			_selectCount.SetDimensions( 90, 90 );
		}
		_totalCherry.text = resultCherry.ToString( );
		
		_buttonR.gameObject.SetActive( true );
		_buttonR.functionName = "BtnShare";

		_buttonTextR.text = LanguagePack.GetString( "Share" );
		_buttonTextR.MakePixelPerfect( );

		_buttonR.collider.enabled = true;
		SetButtonColor( _buttonR.gameObject, Color.white );

		_buttonDiamond.gameObject.SetActive( false );
		_buttonL.gameObject.SetActive( true );
		
		_buttonL.collider.enabled = true;
		_buttonTextL.text = LanguagePack.GetString( "Close" );
		_buttonTextL.effectColor = new Color( 181f / 255f, 117f / 255f, 11f / 255f );

		_buttonLbg.spriteName = "nemo3";
		_buttonTextL.MakePixelPerfect( );

		SetButtonColor( _buttonL.gameObject, Color.white );

		// Here the total is taken from the server's coin balance instead of being added locally as
		// in the first spin.
		Global._allCherryCount = _result.balance.coin;

		// On this wheel, multiplier 6 gets the cherry rain sound and the cherry particle.
		if( result == 6f ) {
			Global.AudioPlay( audioSpinEndRain );
		} else {
			Global.AudioPlay( audioSpinEnd );
		}

		string textL = LanguagePack.GetString( "SpinJustEat" );

		textL = textL.Replace( "[0]", resultCherry.ToString( ) );

		_infoL.text = textL;

		_infoR.text = LanguagePack.GetString( "ShareSNS" );

		// A result of at most 3 pairs rb1 with rb6, 4 with rb2 and 6 with rb3. Any other value
		// leaves the earlier pair in rabbit.
		if( result <= 3f ) {
			rabbit[0] = Resources.Load( "Texture/LuckySpin/rb1" ) as Texture;
			rabbit[1] = Resources.Load( "Texture/LuckySpin/rb6" ) as Texture;
		} else if( result == 4f ) {
			rabbit[0] = Resources.Load( "Texture/LuckySpin/rb1" ) as Texture;
			rabbit[1] = Resources.Load( "Texture/LuckySpin/rb2" ) as Texture;
		} else if( result == 6f ) {
			rabbit[0] = Resources.Load( "Texture/LuckySpin/rb1" ) as Texture;
			rabbit[1] = Resources.Load( "Texture/LuckySpin/rb3" ) as Texture;
		}

		if( result > 1f ) {
			if( result == 6f ) {
				GameObject particlePrefab = Resources.Load( "Prefab/Particle Cherry" ) as GameObject;
				particle = null;
				particle = UnityEngine.Object.Instantiate( particlePrefab ) as GameObject;
				particle.transform.position = new Vector3( 0f, 2.5f, 2.3f );
			} else {
				GameObject particlePrefab = Resources.Load( "Prefab/Particle" ) as GameObject;
				particle = null;
				particle = UnityEngine.Object.Instantiate( particlePrefab ) as GameObject;
				particle.transform.position = new Vector3( 0f, 2.5f, 2.3f );
			}
		}

		int index = 0;
		// A multiplier of 1 or less shows _bb instead of animating. Otherwise the rabbit
		// alternates between the two frames every half second while the coroutine runs.
		if( result <= 1f ) {
			_bb.gameObject.SetActive( true );
		} else {

			while( true ) {
				_rabbit.mainTexture = rabbit[index % 2];
				_rabbit.MakePixelPerfect( );
				index++;

				yield return new WaitForSeconds( .5f );
			}
		}

		playSpinEnd = true;

		yield return null;
	}

	/// <summary>
	/// Angles in degrees are six full turns (2160) plus an offset chosen by the multiplier. Below 1
	/// lands between 157.5 and 202.5; 3 picks 45 to 67.5 or 315 to 337.5; 4 picks 22.5, 135 or
	/// 292.5; 6 is 225. For 2, one of the three random choices adds nothing, one adds 90 to 112.5,
	/// and one uses the third range. Values matching no branch get no offset.
	/// </summary>
	private float GetTargetAngle2( ) {
		float targetAngle = 360 * 6;
		if( result < 1f ) {
			targetAngle += UnityEngine.Random.Range( 360f / 16 * 7, 360f / 16 * 9 );

		} else if( result == 2f ) {
			int rnd = UnityEngine.Random.Range( 0, 3 );
			if( rnd == 0 ) {
			} else if( rnd == 1 ) {
				targetAngle += UnityEngine.Random.Range( 360 * .25f, 360 * 5f / 16 );
			} else if( rnd == 2 ) {
				targetAngle += UnityEngine.Random.Range( 360 * .75f, 360 * 11f / 16 );
			}
		} else if( result == 3f ) {
			int rnd = UnityEngine.Random.Range( 0, 2 );
			if( rnd == 0 ) {
				targetAngle += UnityEngine.Random.Range( 360f / 8, 360 * 3f / 16 );
			} else if( rnd == 1 ) {
				targetAngle += UnityEngine.Random.Range( 360 * 7f / 8f, 360 * 15f / 16f );
			}
		} else if( result == 4f ) {
			int rnd = UnityEngine.Random.Range( 0, 3 );
			if( rnd == 0 ) {
				targetAngle += 360f / 16;
			} else if( rnd == 1 ) {
				targetAngle += 360 / 8 * 3;
			} else if( rnd == 2 ) {
				targetAngle += 360 * 13f / 16;
			}
		} else if( result == 6f ) {
			targetAngle += 360 / 8 * 5;
		}

		return targetAngle;
	}

	/// <summary>
	/// Uses the same angles with the multipliers shifted: 1, 2, 3 and 5 take the offsets that 2, 3,
	/// 4 and 6 take in GetTargetAngle2.
	/// </summary>
	private float GetTargetAngle( ) {
		float targetAngle = 360 * 6;
		if( result < 1f ) {
			targetAngle += UnityEngine.Random.Range( 360f / 16 * 7, 360f / 16 * 9 );
			
		} else if( result == 1f ) {
			int rnd = UnityEngine.Random.Range( 0, 3 );
			if( rnd == 0 ) {
			} else if( rnd == 1 ) {
				targetAngle += UnityEngine.Random.Range( 360 * .25f, 360 * 5f / 16 );
			} else if( rnd == 2 ) {
				targetAngle += UnityEngine.Random.Range( 360 * .75f, 360 * 11f / 16 );
			}
		} else if( result == 2f ) {
			int rnd = UnityEngine.Random.Range( 0, 2 );
			if( rnd == 0 ) {
				targetAngle += UnityEngine.Random.Range( 360f / 8, 360 * 3f / 16 );
			} else if( rnd == 1 ) {
				targetAngle += UnityEngine.Random.Range( 360 * 7f / 8f, 360 * 15f / 16f );
			}
		} else if( result == 3f ) {
			int rnd = UnityEngine.Random.Range( 0, 3 );
			if( rnd == 0 ) {
				targetAngle += 360f / 16;
			} else if( rnd == 1 ) {
				targetAngle += 360 / 8 * 3;
			} else if( rnd == 2 ) {
				targetAngle += 360 * 13f / 16;
			}
		} else if( result == 5f ) {
			targetAngle += 360 / 8 * 5;
		}

		return targetAngle;
	}

	/// <summary>
	/// Runs the first spin, or a cancel when in_spin is false. Both send resultCherry as a string
	/// with isAddCherry "1" or "0" and wait for the reply. A cancel then adds the multiplied total
	/// to Global._allCherryCount and ends without animating.
	/// </summary>
	private IEnumerator CoSpinPlay( bool in_spin ) {
		// 서버에 결과 요청
		Dictionary< string, object > dic = new Dictionary< string, object >( );
		dic.Add( "cherry", "" + resultCherry );

		if( in_spin ) {
			dic.Add( "isAddCherry", "1" );
		} else {
			dic.Add( "isAddCherry", "0" );
		}

		CommandManager.instance.AddCommand( "shop/drawCherryLckySpn.privilix", dic, CommandDelegate_BonusStageResult, true );

		while( true ) {
			if( state_result )
				break;

			yield return null;
		}

		float angle = 0f;
		float targetAngle = GetTargetAngle( );

		float timer = 0f;
		float leftS = 720f;

		float speed = ( targetAngle - leftS ) / 3.0f;
		float ss = speed / leftS;

		float tAngle = 0;
		float tAngleDelta = 0;

		float audioAngle = 0;

		if( in_spin ) {

			// 룰렛에 돌아가는 소리
			if( Global.instance._soundEffect )		
				audio.Play();

			while( true ) {
				if( targetAngle - angle < leftS ) {
					ss -= Time.deltaTime * 0.2f;
					if( ss < 0.2f ) {
						ss = 0.2f;
					}
					timer += Time.deltaTime * ss;

					if( timer >= .5f * Mathf.PI ) {
						timer = .5f * Mathf.PI;
					}

					tAngleDelta = Mathf.Lerp( angle, targetAngle, Mathf.Sin( timer ) ) - tAngle;
					tAngle += tAngleDelta;
					_spinPlane.rotation = Quaternion.Euler( Vector3.forward * tAngle );

				
					if( timer >= .5f * Mathf.PI ) {
						break;
					}

				} else {
					tAngleDelta = Time.deltaTime * speed;
					angle += tAngleDelta;
					tAngle = angle;
					_spinPlane.rotation = Quaternion.Euler( Vector3.forward * tAngle );
				}

				audioAngle += tAngleDelta;
				if( audioAngle > 80f ) {
					if( Global.instance._soundEffect && audio.isPlaying==false) {
						audioAngle = 0;
						audio.Play( );
					}
				}

				yield return null;
			}

			_selectCount.text = result.ToString( );
			if( result < 1f ) {
				_selectCount.SetDimensions( 50, 50 );
			} else {
				_selectCount.SetDimensions( 90, 90 );
			}

			_totalCherry.text = resultCherry.ToString( );

			// From here on, Update blinks all lights together.
			playSpinEnd = true;

			// The first spin adds the multiplied total locally.
			Global._allCherryCount += resultCherry;

			if( result == 5f ) {
				Global.AudioPlay( audioSpinEndRain );
			} else {
				Global.AudioPlay( audioSpinEnd );
			}
		} else {
			Global._allCherryCount += resultCherry;
			End( );
		}

		if( in_spin ) {
			if( result <= 1f ) {					// 쌍눈
			} else if( result == 2f ) {
				rabbit[0] = Resources.Load( "Texture/LuckySpin/rb1" ) as Texture;
				rabbit[1] = Resources.Load( "Texture/LuckySpin/rb6" ) as Texture;
			} else if( result == 3f ) {
				rabbit[0] = Resources.Load( "Texture/LuckySpin/rb1" ) as Texture;
				rabbit[1] = Resources.Load( "Texture/LuckySpin/rb2" ) as Texture;
			} else if( result == 5f ) {
				rabbit[0] = Resources.Load( "Texture/LuckySpin/rb1" ) as Texture;
				rabbit[1] = Resources.Load( "Texture/LuckySpin/rb3" ) as Texture;
			}
			
			if( result > 1f ) {
				if( result == 5f ) {
					GameObject particlePrefab = Resources.Load( "Prefab/Particle Cherry" ) as GameObject;
					particle = null;
					particle = UnityEngine.Object.Instantiate( particlePrefab ) as GameObject;
					particle.transform.position = new Vector3( 0f, 2.5f, 2.3f );
				} else {
					GameObject particlePrefab = Resources.Load( "Prefab/Particle" ) as GameObject;
					particle = null;
					particle = UnityEngine.Object.Instantiate( particlePrefab ) as GameObject;
					particle.transform.position = new Vector3( 0f, 2.5f, 2.3f );
				}
			}

			if( result <= 1f ) {
				_bb.gameObject.SetActive( true );
			} else {
				_rabbit.mainTexture = rabbit[1];
				_rabbit.MakePixelPerfect( );
			}

			yield return new WaitForSeconds( 2 );

			// The retry price is 5 gems per started 400 cherries: 399 costs 5, 400 costs 10 and
			// 950 costs 15.
			gemCost = ( Mathf.FloorToInt( resultCherry / 400f ) + 1 ) * 5;

			_buttonR.gameObject.SetActive( false );
			_buttonDiamond.gameObject.SetActive( true );
			// The scale speed is multiplied, not set, each time this runs.
			_buttonDiamond._scaleSpeed *= 2.0f;



			_price.text = "" + gemCost;

			SetButtonColor( _buttonL.gameObject, Color.white );
			// Re-enables the close button; once playAllEnd is set, BtnClose ends the popup.
			_buttonTextL.transform.parent.parent.collider.enabled = true;

			string textL = LanguagePack.GetString( "SpinJustEat" );

			textL = textL.Replace( "[0]", "" + resultCherry );

			_infoL.text = textL;

			string textR = LanguagePack.GetString( "SpinTry" );

			textR = textR.Replace( "[0]", "" + resultCherry );
			textR = textR.Replace( "[1]", "" + resultCherry * 6 );

			_infoR.text = textR;

			Global.AudioPlay( Global.instance._audioGetCherry );

			_spinPos.ResetToBeginning( );
			_spinPos.Play( true );

			// The first textures are unloaded before the second set replaces them in the same
			// fields, so OnDestroy releases whichever set is current.
			Resources.UnloadAsset( _textureSpinBg );
			Resources.UnloadAsset( _textureSpin );

			_textureSpinBg = Resources.Load( "Texture/LuckySpin/spinM2" ) as Texture;
			_textureSpin = Resources.Load( "Texture/LuckySpin/spinBg2" ) as Texture;

			_spinBg.mainTexture = _textureSpinBg;
			_spin.mainTexture = _textureSpin;

			playAllEnd = true;

			int index = 0;

			if( result <= 1f ) {
			} else {
				// Loops until BtnRetry sets bTryRetrySpin, which is checked after each half-second
				// wait; CoSpinPlay2 then takes over the rabbit.
				while( true ) {
					_rabbit.mainTexture = rabbit[index % 2];
					_rabbit.MakePixelPerfect( );
					index++;

					yield return new WaitForSeconds( .5f );

					if( bTryRetrySpin ) {
						break;
					}
				}
			}
		}
		yield return null;
	}

	/// <summary>
	/// Handles the reply to the first request. If CheckJson returns true, nothing is applied and
	/// state_result stays false. On success the total is multiplied and truncated, so 130 cherries
	/// with multi 1.5 become 195 and with 0.5 become 65. It also sets the daily mission type to -1
	/// and adds one clover.
	/// </summary>
	private IEnumerator CommandDelegate_BonusStageResult( int in_result, string in_data ) {
		if( CommandManager.CheckJson< Protocol_Spin >( in_data ) ) {
			yield break;
		}

		if( in_result == (int)Protocol.ERROR.SUCCESS ) {
			_result = PokopangJsonWrapper.Deserialize< Protocol_Spin >( in_data );
			resultCherry = (int)( resultCherry * _result.multi );
			result = _result.multi;

			// 재화 저장은 클라이언트에 임시로 저장한후 게임오버 때 서버와 통신하도록 수정. - 행운의 콩 받기와 같은 처리
			Global._dailyMissionType = -1;

			state_result = true;

            Global.instance.CloverAdd(1);

		}

		yield return null;
	}

	/// <summary>
	/// Handles the reply to the retry request; besides the multiplier, it copies the gem balance
	/// from the reply.
	/// </summary>
	private IEnumerator CommandDelegate_BonusStageResult2( int in_result, string in_data ) {
		if( CommandManager.CheckJson< Protocol_Spin >( in_data ) ) {
			yield break;
		}

		if( in_result == (int)Protocol.ERROR.SUCCESS ) {
			_result = PokopangJsonWrapper.Deserialize< Protocol_Spin >( in_data );
			resultCherry = (int)( _result.multi * resultCherry );
			result = _result.multi;

			Global._gemCount		= _result.balance.jewel;
			
			state_result2 = true;

		}

		yield return null;
	}

	/// <summary>
	/// The blink phase (int)(lightTimer * 2) % 2 flips each time lightTimer grows by 0.5. After a
	/// spin all lights switch together; otherwise even and odd lights alternate. During a spin or
	/// retry lightTimer grows 2 per second, flipping every 0.25 seconds; when idle it grows 0.5 per
	/// second, flipping every second.
	/// </summary>
	private void Update( ) {
		if( playSpinEnd ) {
			lightTimer += Time.deltaTime * 2f;
			for( int i = 0; i < _light.Length; i++ ) {
				if( (int)( lightTimer * 2 ) % 2 == 1 ) {
					_light[ i ].spriteName = "spinLightOff";
				} else {
					_light[ i ].spriteName = "spinLightOn";
				}
				_light[ i ].MakePixelPerfect( );
			}
		} else {
			if( bTryRetrySpin ) {
				lightTimer += Time.deltaTime * 2f;
			} else if( coSpinStart ) {
				lightTimer += Time.deltaTime * 2f;
			} else {
				lightTimer += Time.deltaTime * .5f;
			}

			for( int i = 0; i < _light.Length; i++ ) {
				if( (int)( lightTimer * 2 ) % 2 == 1 ) {
					if( i % 2 == 1 ) {
						_light[ i ].spriteName = "spinLightOff";
					} else {
						_light[ i ].spriteName = "spinLightOn";
					}
					_light[i].MakePixelPerfect();
				} else {
					if( i % 2 == 0 ) {
						_light[ i ].spriteName = "spinLightOff";
					} else {
						_light[ i ].spriteName = "spinLightOn";
					}
					_light[i].MakePixelPerfect();
				}
			}
		}
	}

	/// <summary>
	/// Releases the loaded textures. rabbit entries stay null when no frames were loaded, hence the
	/// checks.
	/// </summary>
	void OnDestroy( ) {
		Resources.UnloadAsset( _textureCherry );
		Resources.UnloadAsset( _textureSpin );
		Resources.UnloadAsset( _textureSpinBg );

		if( rabbit[0] != null ) {
			Resources.UnloadAsset( rabbit[ 0 ] );
		}

		if( rabbit[ 1 ] != null ) {
			Resources.UnloadAsset( rabbit[ 1 ] );
		}
	}

    /// <summary>
    /// Captures the screen, then opens the brag popup on the next frame with the same file name.
    /// </summary>
    private IEnumerator ShowPopupBrag(string msg)
    {
        Application.CaptureScreenshot("screenShot.png");
        yield return null;
        TopUIManager.instance.OpenPopupBrag(msg, "screenShot.png");
    }
}
