/*
 * Runs a cherry spin wheel: the player pays gems, the server returns a multiplier, and the wheel
 * is animated to stop for that result. BtnSpin opens a confirmation whose yes message calls
 * PlaySpin, which starts CoSpinPlay. That coroutine disables the buttons, sends the draw command,
 * waits for CommandDelegate_Result to set state_result, then spins toward GetTargetAngle.
 * Afterwards it shows the OK button and loops a rabbit animation until BtnOk sets bTryRetrySpin
 * and resets the view. Update reads playSpinEnd and bTryRetrySpin to choose how the border lights
 * blink.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupCherrySpin : PopupBase {
    public static PopupCherrySpin _instance;

    public UILabel _info;
    public UILabelShadowOutline _title;
    public UILabel _currCherryCount;

    public UILabel _selectCount;
    public UILabel _totalCherry;

    public Transform _spinPlane;
    public UIButtonPoko _buttonDiamond;
    public UIButtonPoko _btnOk;
    public UIButtonPoko _btnClose;

    public UILabel _price;
    public TweenPosition _spinPos;

    public UITexture _rabbit;
    public UITexture _cherryIcon;
    public UITexture _spinBg;
    public UITexture _spin;
    public UITexture _bb;

    Protocol_CherrySpin _result;

    string info = string.Empty;

    public UISprite[] _light;

    bool coSpinStart = false;
    bool playSpinEnd = false;
    bool state_result = false;

    int resultCherry = 0;
    float result = 0;

    Texture _textureCherry;
    Texture _textureSpinBg;
    Texture _textureSpin;

    AudioClip audioSpinEnd;
    AudioClip audioSpinEndRain;

    Texture[] rabbit = new Texture[2];

    bool bTryRetrySpin = false;
    GameObject particle;

    int gemCost = 25;

    void Awake()
    {
        _instance = this;

    }

    public void BtnClose()
    {
        End();
    }

    /// <summary>
    /// Tints the widget on in_button and, recursively, every descendant, so a whole button
    /// including its label greys out or restores together.
    /// </summary>
    void SetButtonColor(GameObject in_button, Color in_color)
    {
        UIWidget _widget = in_button.GetComponent<UIWidget>();

        if (_widget != null)
        {
            _widget.color = in_color;
        }

        for (int i = 0; i < in_button.transform.childCount; i++)
        {
            SetButtonColor(in_button.transform.GetChild(i).gameObject, in_color);
        }
    }
    /// <summary>
    /// Destroys any spawned particle first, since it is instantiated without a parent and would
    /// otherwise outlive the popup.
    /// </summary>
    void End()
    {
        if (particle != null)
        {
            Destroy(particle);
            particle = null;
        }
        PopupBaseDestroy();
    }
    void BtnSpin()
    {
        // Below gemCost gems the gem-empty popup opens instead; otherwise PlaySpin runs only after
        // the player confirms.
        if (Global._gemCount >= gemCost)
        {
            PopupMessage _popupMessage = TopUIManager.instance.OpenPopupMessage("INFO", LanguagePack.GetString("CherrySpinAlert"), BoxType.eImageText_OK, "Gem", false);

            _popupMessage.receiveObj = gameObject;
            _popupMessage.functionYes = "PlaySpin";
        }
        else
        {
            TopUIManager.instance.OpenGemEmpty();
        }
    }

    void PlaySpin()
    {
        // Clears the retry flag so that the rabbit loop of the next CoSpinPlay is not ended after
        // its first frame.
        bTryRetrySpin = false;
        StartCoroutine(CoSpinPlay());
    }

    void Start()
    {
        // With no spins left, the button is disabled and the text shows the time until reset;
        // otherwise [0] in the description becomes the remaining spin count.
        if (Global._djspin <= 0)
        {
            CantSpin();
        }
        else
        {
			info	= Global.instance.GetString(EString.eCherrySpin_B_Des);
			
            _info.text = info.Replace("[0]", Global._djspin.ToString());
        }

        _textureCherry = (Texture)Resources.Load("Texture/LuckySpin/cherryIcon");
        _textureSpinBg = (Texture)Resources.Load("Texture/LuckySpin/spinM2");
        _textureSpin = (Texture)Resources.Load("Texture/LuckySpin/spinBg3");

        audioSpinEnd = (AudioClip)Resources.Load("Audio/spin_result");
        audioSpinEndRain = (AudioClip)Resources.Load("Audio/cherry rain");

        rabbit[0] = null;
        rabbit[1] = null;

        _cherryIcon.mainTexture = _textureCherry;
        _spinBg.mainTexture = _textureSpinBg;
        _spin.mainTexture = _textureSpin;

        // The fixed base of 1000 cherries is what the server multiplier scales;
        // CommandDelegate_Result computes the win as 1000 * multi.
        _currCherryCount.text										= string.Format("{0:N0}", 1000);
        _price.text													= Global._cherrySpinGemPrice.ToString();
        PopupBaseStart(true);

        if (PopupAniSumm._instance != null)
        {
            transform.localPosition = PopupAniSumm._instance.transform.localPosition + new Vector3(0, 0, -150);
        }
        else if (PopupBlockUpgradeShop.instance != null)
        {
            transform.localPosition = PopupBlockUpgradeShop.instance.transform.localPosition + new Vector3(0, 0, -150);
        }
    }
	
	void OnApplicationPause(bool pause)
	{
	}

    void CantSpin()
    {
        int tt1 = 14400;

        // Seconds remaining until the next multiple of 86400 of the time shifted by 14400 seconds.
        // For example, GetTime() = 50000 gives 86400 - 64400 = 22000 seconds, shown as 6 hours and
        // 6 minutes.
        int left_time = 86400 - ((Global.GetTime() + tt1) % 86400);

        int hour = left_time / 3600;
        int min = (left_time % 3600) / 60;

        info = Global.instance.GetString(EString.eCherrySpin_E_Des);

        info = info.Replace("[1]", hour.ToString());
        info = info.Replace("[2]", min.ToString());

        _info.text = info;

        SetButtonColor(_buttonDiamond.gameObject, new Color(0.7f, 0.7f, 0.7f));
        _buttonDiamond.collider.enabled = false;
    }

    IEnumerator CoSpinPlay()
    {
        state_result = false;

        playSpinEnd = false;

        _rabbit.mainTexture = Resources.Load("Texture/LuckySpin/rb1") as Texture;
        _rabbit.MakePixelPerfect();

        _bb.gameObject.SetActive(false);

        SetButtonColor(_buttonDiamond.gameObject, new Color(0.7f, 0.7f, 0.7f));
        _buttonDiamond.collider.enabled = false;

        SetButtonColor(_btnClose.gameObject, new Color(0.7f, 0.7f, 0.7f));
        _btnClose.collider.enabled = false;

        _currCherryCount.text = string.Format("{0:N0}", 1000);
        _totalCherry.text = "?";
        _selectCount.text = "?";

        Dictionary<string, object> dic = new Dictionary<string, object>();
        CommandManager.instance.AddCommand("shop/drawCherry.privilix", dic, CommandDelegate_Result);

        // Waits frame by frame. Only a successful reply from CommandDelegate_Result sets
        // state_result, so the spin starts only once the multiplier is known.
        while (true)
        {
            if (state_result)
            {
                break;
            }

            yield return null;
        }

        float angle = 0;
        float targetAngle = 0;

        // Spins in two phases: at constant speed until 720 degrees remain, then an eased finish.
        // With result 10 and a zero offset, targetAngle = 2160 and speed = (2160 - 720) / 3 = 480
        // degrees per second, so the first phase lasts about three seconds and ss starts at 480 /
        // 720 ≈ 0.67.
        targetAngle = GetTargetAngle();

        float timer = 0;

        float leftS = 720;

        float speed = (targetAngle - leftS) / 3.0f;
        float ss = speed / leftS;

        float tAngle = 0;
        float tAngleDelta = 0;

        float audioAngle = 0;

        while (true)
        {
            // In the finish phase angle no longer changes, so it stays the start point of the
            // lerp. timer advances at rate ss, which drops by 0.2 per second down to 0.2, and
            // sin(timer) eases the wheel onto targetAngle, ending when timer reaches π/2.
            if (targetAngle - angle < leftS)
            {
                ss -= Time.deltaTime * 0.2f;

                if (ss < 0.2f)
                    ss = 0.2f;

                timer += Time.deltaTime * ss;

                if (timer >= Mathf.PI / 2.0f)
                    timer = Mathf.PI / 2.0f;

                tAngleDelta = Mathf.Lerp(angle, targetAngle, Mathf.Sin(timer)) - tAngle;
                tAngle += tAngleDelta;

                _spinPlane.rotation = Quaternion.Euler(Vector3.forward * tAngle);

                if (timer >= Mathf.PI / 2.0f)
                {
                	break;
				}
			}
			else
			{
                tAngleDelta = Time.deltaTime * speed;
                angle += tAngleDelta;
                tAngle = angle;

                _spinPlane.rotation = Quaternion.Euler(Vector3.forward * tAngle);
			}
			
            // Plays the tick clip after each 80 degrees of turning, unless sound effects are off
            // or the clip is still playing.
            audioAngle += tAngleDelta;

            if (audioAngle > 80 && Global.instance._soundEffect && !audio.isPlaying)
            {
                audioAngle = 0;

                audio.Play();
            }

            yield return null;
        }

        _selectCount.text = result.ToString();
        _totalCherry.text = string.Format("{0}", resultCherry.ToString("#,##0"));

        SetButtonColor(_buttonDiamond.gameObject, new Color(1, 1, 1));
        _buttonDiamond.collider.enabled = true;

        _buttonDiamond.gameObject.SetActive(false);
        _btnOk.gameObject.SetActive(true);

        SetButtonColor(_btnClose.gameObject, new Color(1, 1, 1));
        _btnClose.collider.enabled = true;
        _btnClose.gameObject.SetActive(true);

        // The balance comes from the stored server response; the gem count and spin count were
        // already updated when the reply arrived.
        Global._allCherryCount = _result.balance.coin;

        // Results of 30 and above get the cherry-rain sound and, further down, the cherry particle
        // prefab.
        if (result >= 30)
		{
            Global.AudioPlay(audioSpinEndRain);
        }
        else
		{
            Global.AudioPlay(audioSpinEnd);
        }


        info = Global.instance.GetString(EString.eCherrySpin_A_Des);
        info = info.Replace("[0]", _totalCherry.text);
        info = info.Replace("[1]", Global._djspin.ToString());

        _info.text = info;

        // Picks the two rabbit frames for the result group: up to 3, then 5, 7 or 10, then 30 or
        // 100.
        if (result <= 3)
        {
            rabbit[0] = Resources.Load("Texture/LuckySpin/rb1") as Texture;
            rabbit[1] = Resources.Load("Texture/LuckySpin/rb6") as Texture;
        }
        else if (result == 5 || result == 7 || result == 10)
        {
            rabbit[0] = Resources.Load("Texture/LuckySpin/rb1") as Texture;
            rabbit[1] = Resources.Load("Texture/LuckySpin/rb2") as Texture;
        }
        else if (result == 30 || result == 100)
        {
            rabbit[0] = Resources.Load("Texture/LuckySpin/rb1") as Texture;
            rabbit[1] = Resources.Load("Texture/LuckySpin/rb3") as Texture;
        }

        if (result > 3)
        {
            if (result >= 30)
            {
                GameObject obj = Resources.Load("Prefab/Particle Cherry") as GameObject;
                particle = null;
                particle = Instantiate(obj) as GameObject;
                particle.transform.position = new Vector3(0, 2.5f, 2.3f);
            }
            else
            {
                GameObject obj = Resources.Load("Prefab/Particle") as GameObject;
                particle = null;
                particle = Instantiate(obj) as GameObject;
                particle.transform.position = new Vector3(0, 2.5f, 2.3f);
            }
        }

        int index = 0;
        // Results of 3 or less show _bb and skip the loop; larger results alternate the rabbit
        // frames every 0.5 seconds until BtnOk sets bTryRetrySpin.
        if (result <= 3)
        {
            _bb.gameObject.SetActive(true);
        }
        else
        {
            while (true)
            {
                _rabbit.mainTexture = rabbit[index % 2];
                _rabbit.MakePixelPerfect();

                index++;

                yield return new WaitForSeconds(0.5f);

                if (bTryRetrySpin)
                {
                    break;
                }
            }
        }

        // Marks the end of the round for Update, which then blinks all lights together.
        playSpinEnd = true;

        yield return null;
    }

    float GetTargetAngle()
    {
        // 2160 degrees is six full turns. Each listed result adds its own random offset inside a
        // 20-degree window, so the stopping point varies; any other result adds nothing.
        float fAngle	= 2160;

        if (result == 3)
            fAngle += Random.Range(110f, 130f);
        else
            if (result == 5)
            fAngle += Random.Range(290f, 310f);
        else
            if (result == 7)
            fAngle += Random.Range(230f, 250f);
        else
            if (result == 10)
            fAngle += Random.Range(-10f, 10f);
        else
            if (result == 30)
            fAngle += Random.Range(55f, 75f);
        else
            if (result == 100)
            fAngle += Random.Range(170f, 190f);

        return fAngle;
    }

    IEnumerator CommandDelegate_Result(int in_result, string in_data)
    {
        // When CheckJson returns true, the reply is dropped without setting state_result.
        if (CommandManager.CheckJson<Protocol_CherrySpin>(in_data))
        {
            yield break;
        }

        if (in_result == 1)
        {
            _result = PokopangJsonWrapper.Deserialize<Protocol_CherrySpin>(in_data);

            // A multiplier of 5, for example, gives resultCherry = 5000, displayed as 5,000.
            resultCherry = 1000 * _result.multi;
            result = _result.multi;
            Global._gemCount = _result.balance.jewel;
            Global._djspin = _result.spin;

            state_result = true;
        }
        yield return null;
    }

    void BtnOk()
    {
        // Setting bTryRetrySpin ends the rabbit loop of the finished CoSpinPlay, which then sets
        // playSpinEnd.
        bTryRetrySpin = true;
        _rabbit.mainTexture = Resources.Load("Texture/LuckySpin/rb1") as Texture;
        _rabbit.MakePixelPerfect();
        _totalCherry.text = "?";
        _selectCount.text = "?";

        _spin.transform.localRotation = Quaternion.FromToRotation(new Vector3(0, 0, 0), new Vector3(0, 0, 0));
        _spin.mainTexture = _textureSpin;

        _btnOk.gameObject.SetActive(false);
        _buttonDiamond.gameObject.SetActive(true);
		
        info = Global.instance.GetString(EString.eCherrySpin_B_Des);
		
        _info.text = info.Replace("[0]", Global._djspin.ToString());

        // Re-checks the spin count updated by the last reply; at zero, CantSpin overwrites the
        // text just set and disables the spin button.
        if (Global._djspin <= 0)
        {
            CantSpin();
        }

        if (particle != null)
        {
            Destroy(particle);
            particle = null;
        }
    }

    float lightTimer = 0;

    void Update()
    {

        if (playSpinEnd)
        {
            // After a round, lightTimer grows by 2 per second and the on/off test uses lightTimer
            // * 2, so all lights switch together every 0.25 seconds.
            lightTimer += Time.deltaTime * 2.0f;

            for (int i = 0; i < _light.Length; i++)
            {
                if ((int)(lightTimer * 2) % 2 == 1)
                {
                    _light[i].spriteName = "spinLightOff";
                    _light[i].MakePixelPerfect();
                }
                else
                {
                    _light[i].spriteName = "spinLightOn";
                    _light[i].MakePixelPerfect();
                }
            }

        }
        else
        {
            // Otherwise neighbouring lights alternate: at rate 2 they swap every 0.25 seconds, and
            // at the idle rate of 0.5 once per second.
            if (bTryRetrySpin)
            {
                lightTimer += Time.deltaTime * 2.0f;
            }
            else if (coSpinStart)
            {
                lightTimer += Time.deltaTime * 2.0f;
            }
            else
            {
                lightTimer += Time.deltaTime * 0.5f;
            }

            for (int i = 0; i < _light.Length; i++)
            {
                if ((int)(lightTimer * 2) % 2 == 1)
                {

                    if (i % 2 == 1)
                    {
                        _light[i].spriteName = "spinLightOff";
                        _light[i].MakePixelPerfect();
                    }
                    else
                    {
                        _light[i].spriteName = "spinLightOn";
                        _light[i].MakePixelPerfect();
                    }
                }
                else
                {
                    if (i % 2 == 0)
                    {
                        _light[i].spriteName = "spinLightOff";
                        _light[i].MakePixelPerfect();
                    }
                    else
                    {
                        _light[i].spriteName = "spinLightOn";
                        _light[i].MakePixelPerfect();
                    }
                }
            }

        }
    }


    /// <summary>
    /// Releases the textures loaded from Resources in Start and CoSpinPlay; the rabbit entries are
    /// checked because they stay null until a result loads them.
    /// </summary>
    void OnDestroy()
    {
        Resources.UnloadAsset(_textureCherry);
        Resources.UnloadAsset(_textureSpin);
        Resources.UnloadAsset(_textureSpinBg);

        if (rabbit[0] != null)
        {
            Resources.UnloadAsset(rabbit[0]);
        }

        if (rabbit[1] != null)
        {
            Resources.UnloadAsset(rabbit[1]);
        }
    }
}
