/*
 * Drives the dog scene's UI: the button handlers play Animator states on the dog, toggle snow
 * emission together with background music, show a random gift sprite, and record and then play
 * back a microphone clip. Start finds scene objects by name and takes the buttons from its
 * children by index, so child order matters. While recording or playing back, the other buttons
 * are disabled. Update re-enables them when playback ends, and it plays "oci" once the gift
 * animation nears its end.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour {
	private SpriteRenderer giftSpriteRenderer;
	private Animator anim;
	private Animator giftAnim;
	private ParticleSystem snow;
	private Button giftButton, questionButton, sleepButton, eatButton, singButton;
	public bool isSleeping, isSnowing, isShowingGift;
	public Sprite[] giftSprites;
    private bool micConnected;
	private bool isPlaying, isButtonPressed;
	private int minFreq, maxFreq;
	private AudioSource goAudioSource;
	private AudioSource musicAudioSource;

	void Awake(){
		giftSprites = Resources.LoadAll<Sprite>("gifts");
    }

	// Use this for initialization
	void Start () {
		anim = GameObject.Find("dog").GetComponent<Animator>();
		giftAnim = GameObject.Find("Gift").GetComponent<Animator>();
		snow = GameObject.Find("Snow").GetComponent<ParticleSystem>();
		giftSpriteRenderer = GameObject.Find("me40 gift copy").GetComponent<SpriteRenderer>();
		snow.enableEmission = false;

		Button[] buttons = GetComponentsInChildren<Button>();
		giftButton = buttons[0];
		eatButton = buttons[1];
		singButton = buttons[2];
		sleepButton = buttons[3];
		// The mapping follows the child order that GetComponentsInChildren returns, and the button
		// at index 4 is given no field.
		questionButton = buttons[5];

		musicAudioSource = GameObject.Find("Objects").GetComponent<AudioSource>();
		if(Microphone.devices.Length > 0 ){
			micConnected = true;
			Microphone.GetDeviceCaps(null,out minFreq,out maxFreq);
			// Both zero means the device accepts any rate, so recording uses 44100 Hz.
			if(minFreq == 0 && maxFreq == 0){
				maxFreq = 44100;
			}
			goAudioSource = GetComponent<AudioSource>();
        }
	}

	// Update is called once per frame
	void Update () {
		// Playback has finished, so every button that setRecording disabled is restored, sleep
		// included.
		if(isPlaying && !goAudioSource.isPlaying){
			isPlaying = false;
			giftButton.interactable = true;
			sleepButton.interactable = true;
			eatButton.interactable = true;
			singButton.interactable = true;
			questionButton.interactable = true;
			anim.Play("radva se");
		}
		
		if(micConnected && isButtonPressed){
			// The 4-second recording does not loop, so it stops by itself, and this switches to
			// playback without a second press.
			if(!Microphone.IsRecording(null)){
				setRecording();
			}
		}

		// A normalizedTime of 0.9 is 90% of the way through the current state.
		if(giftAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f && isShowingGift){
			anim.Play("oci");
			isShowingGift = false;
		}
	}

	public void doSleep(){
		if(isSleeping){
			isSleeping = false;
			anim.Play("radva se");
			giftButton.interactable = true;
			questionButton.interactable = true;
			eatButton.interactable = true;
			singButton.interactable = true;
        }else{
			isSleeping = true;
			anim.Play("spi");
			giftButton.interactable = false;
			questionButton.interactable = false;
			eatButton.interactable = false;
			singButton.interactable = false;
		}
	}

	public void doSnow(){
		if(isSnowing){
			isSnowing = false;
			snow.enableEmission = false;
			musicAudioSource.Pause();
		}else{
			isSnowing = true;
			snow.enableEmission = true;
			musicAudioSource.Play();
		}
	}

	public void PlayGiftAnimation(){
		isShowingGift = true;
		// Casting Range(1.0f, 8.999f) to int gives 1 to 8, so the index runs from 0 to 7 and at
		// least eight sprites must load from "gifts".
		int rand = (int)Random.Range(1.0f, 8.999f);
		Debug.Log("array: " + giftSprites.Length + " rand: " + rand);
		giftSpriteRenderer.sprite = giftSprites[rand-1];
		giftAnim.Play("podaruk");
	}

	public void EatAnimation()
	{
		anim.Play("qde");
	}

	public void SingAnimation()
	{
		anim.Play("pee");
	}

	/// <summary>
	/// This toggles between recording and playback. isButtonPressed flips even without a
	/// microphone, but then nothing else changes.
	/// </summary>
	public void setRecording(){
		if(isButtonPressed){ // da snima
			isButtonPressed = false;
			if(micConnected){
				Microphone.End(null);
				goAudioSource.Play();
				anim.Play("govori");
				isPlaying = true;
			}
        }else{
			isButtonPressed = true;
			if(micConnected){
				questionButton.interactable = false;
				// Records up to 4 seconds, without looping, at maxFreq straight into the clip of
				// the playback source.
				goAudioSource.clip = Microphone.Start(null, false, 4, maxFreq);
				anim.Play("oci");
				giftButton.interactable = false;
				sleepButton.interactable = false;
				eatButton.interactable = false;
				singButton.interactable = false;
			}
		}
	}
}
