using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Tracks video-ad credits (messageCount) and hints, runs the rate-prompt countdown, shows banner
/// and interstitial ads to players without the full version, and pauses gm while any popup is open.
/// </summary>
public class AdMan : MonoBehaviour
{
	GoogleMobileAdBanner banner;
	public static AdMan instance;
	public GameObject videoPopUp;
	public GameObject sharePopUp;
	public GameObject explainPopUp;
	public GameObject explainVideoPopUp;
	public GameObject purchasePopUp;
	public Text messageCountText;
	public Text hintsCountText;
	public Text hints5Price;
	public Text hints15Price;
	int messageCount;
	GameManager gm;
	bool rated;

	void Awake()
	{
		// Whichever AdMan wakes last becomes the shared instance.
		instance = this;

		//Inicializo el AdMob, coloco esto en el awake para asegurarme que todos lo objetos lo puedan usar al llamarse en el Start

		GoogleMobileAd.Init();

		// Full-version owners get no interstitial preload here and no banner in Start.
		if(!GeneralCanvas.instance.gameDataObject.fullVersionBool)
		{
			//Requesteo el pre-carga del in-between antes llamarlo, para que funcione al instante el playBtn
			//Requesteo que se cargue cada vez que se reproduzca uno nuevo
			GoogleMobileAd.LoadInterstitialAd();
		}

		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		Advertisement.allowPrecache = true;
	}
	void Start()
	{
		//referencias en el start, para inicializar objetivos basados en lo que tiene q hacer en el update hasta 2 s despues de que se prendio el canvas
		gm = Camera.main.gameObject.GetComponent<GameManager>();

		// messageCount mirrors the saved messagesCount. Each change is written back and saved to
		// file at once.
		messageCount = GeneralCanvas.instance.gameDataObject.messagesCount;

		messageCountText.text = messageCount.ToString();

		// The count's grandparent animator is driven by the integer "messageCount". Every place
		// that changes the count sets it the same way, so the display stays in step.
		messageCountText.transform.parent.transform.parent.gameObject.GetComponent<Animator>().SetInteger("messageCount", messageCount);

		//Hideo todos los pop ups y banners
		videoPopUp.SetActive(false);
		sharePopUp.SetActive(false);
		explainPopUp.SetActive(false);
		explainVideoPopUp.SetActive(false);
		purchasePopUp.SetActive(false);

		if(!GeneralCanvas.instance.gameDataObject.fullVersionBool)
		{
			//Creo el banner
			if(banner == null)
			{
				// Created once per instance and anchored at the bottom centre. It stays null in
				// the full version, which HideBanner and RefreshBanner check for.
				banner = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
				banner.Show();
			}
		}

		//Invoco el method que checkea si los ads no estan en timeout, para mostrarlos u ocultarlos
		Invoke("CheckForVideoAds", 2f);
	}
	void Update()
	{
		// Rated players never see the prompt again. Otherwise the countdown only advances while
		// the game is running, so paused screens do not bring the next prompt closer.
		if(!(GeneralCanvas.instance.gameDataObject.userRated))//si no califico el juego -> muestro el pop up rate cada 2 minutos
		{

			//si la cantidad time del rateTimer es mayor a 0->sigue decreciendo en runtime
			//si la cantidad de time del rateTimer es menor a 0->retorno a un valor mayor a 0 para que no siga decreciendo. Doy este valor
			if(GeneralCanvas.instance.rateTimer >= 0f)
			{
				//descuento 1 a la cantidad de time del rateTimer de forma constante a no ser que muestre el pop up
				if(gm.isRunning)
				{
					GeneralCanvas.instance.rateTimer -= Time.deltaTime;
				}
			}
			else
			{
				//Imprimo el pop up rate si el juego esta corriendo, para que no entre en conflicto con otro pop ups como win/loss
				ShowRatePopUp();
				// Pushes the countdown far out of reach so this branch fires once per expiry and
				// not every frame. HideRatePopUp sets it back to 420 seconds.
				GeneralCanvas.instance.rateTimer = 5000000000f;
			}
		}

		//IN RUNTIME. Checkeo cuando se completa el time del videoAdTimer para dar un mensaje ad extra
		if(GeneralCanvas.instance.videoAdTimer >= 0f)
		{
			if(gm.isRunning)
			{
				GeneralCanvas.instance.videoAdTimer -= Time.deltaTime;
			}
		}
		else//es negativo, no importa si logra grabar mas de 750f, el mensaje aumenta igual
		{
			//Incremento el messagesCount
			messageCount += 1;

			//Guardo el valor y lo muestro en pantalla
			messageCountText.text = messageCount.ToString();

			//cambio la animation del mensaje
			messageCountText.transform.parent.transform.parent.gameObject.GetComponent<Animator>().SetInteger("messageCount", messageCount);

			//Guardo el dato a los files
			GeneralCanvas.instance.gameDataObject.messagesCount = messageCount;
			GeneralCanvas.instance.SaveGameDataToFile(GeneralCanvas.instance.gameDataObject);

			// One extra credit per 750 seconds of running play. Any overshoot below zero is
			// dropped, not carried over.
			GeneralCanvas.instance.videoAdTimer = 750f;
		}
	}
	//Method para darle el aviso al canvas para que vea si le da un mensaje extra o no
	void CheckForVideoAds()
	{
		// Runs once, two seconds after Start. The canvas decides whether a credit is due, and
		// resetting its video timer keeps the same credit from being granted twice.
		if(GeneralCanvas.instance.CanVideoAdsBeShown())
		{
			//Incremento el messagesCount
			messageCount += 1;

			//Guardo el valor y lo muestro en pantalla
			messageCountText.text = messageCount.ToString();

			//cambio la animation del mensaje
			messageCountText.transform.parent.transform.parent.gameObject.GetComponent<Animator>().SetInteger("messageCount", messageCount);

			//Guardo el dato a los files
			GeneralCanvas.instance.gameDataObject.messagesCount = messageCount;
			GeneralCanvas.instance.SaveGameDataToFile(GeneralCanvas.instance.gameDataObject);

			GeneralCanvas.instance.ResetVideoAdsTime();
		}
	}

	////////////////////////////////////////////////////
	/////////////RATE PopUp

	public void ShowRatePopUp()
	{
		//Muestro el Darea
		BlackArea.Show();

		//Detengo el timer y cuando cierre el panel con el HideRatePopUp() lo resumo. Ya q el timer le pertenece al GameManager, tengo q tirar el reference
		gm.timer.Stop();

		//Detengo el GameManager para evitar completar un game
		gm.isRunning = false;

		//Muestro el pop up
		sharePopUp.SetActive(true);
	}
	/// <summary>
	/// Allows 420 seconds of running play until the next prompt.
	/// </summary>
	public void HideRatePopUp()
	{
		//Ocultos el Darea
		BlackArea.Hide();

		//Descongelo el game
		gm.isRunning = true;

		//Descongelo el timer
		gm.timer.Resume();

		//Hideo el RatePopUp
		sharePopUp.SetActive(false);

		//Resetea el ratetimer a 7 minutos
		GeneralCanvas.instance.rateTimer = 420;
	}

	////////////////////////////////////////////////////
	/////////////PURCHASE
	public void ShowPurchasePopUp()
	{
		//Muestro el Darea
		BlackArea.Show();

		//Detengo el timer y cuando cierre el panel con el HideRatePopUp() lo resumo. Ya q el timer le pertenece al GameManager, tengo q tirar el reference
		gm.timer.Stop();

		//Detengo el GameManager para evitar completar un game
		gm.isRunning = false;

		purchasePopUp.SetActive(true);

		//hint prices - Tiene q esperar a que cargue PM, por eso aca
		hints5Price.text = SA_Singleton<UM_InAppPurchaseManager>.instance.GetProductById("5Hints").LocalizedPrice;
		hints15Price.text = SA_Singleton<UM_InAppPurchaseManager>.instance.GetProductById("15Hints").LocalizedPrice;
	}

	public void HidePurchasePopUp()
	{
		//Oculto el Darea
		BlackArea.Hide();
		
		//Descongelo el game
		gm.isRunning = true;
		
		//Descongelo el timer
		gm.timer.Resume();
		
		purchasePopUp.SetActive(false);
	}

	////////////////////////////////////////////////////
	/////////////VIDEO AD

	public void ShowVideoPopup()
	{
		//Le pregunto si tiene que le queda al menos 1 mensaje para ver ads
		if(messageCount > 0)
		{
			//Muestro el Darea
			BlackArea.Show();

			//Detengo el timer y cuando cierre el panel con el HideRatePopUp() lo resumo. Ya q el timer le pertenece al GameManager, tengo q tirar el reference
			gm.timer.Stop();

			//Detengo el GameManager para evitar completar un game
			gm.isRunning = false;

			// Both branches pause the game and its timer. Whichever popup is shown, its Hide
			// method resumes them.
			videoPopUp.SetActive(true);
		}

		//Significa q no le quedan mensajes y le muestro un pop up explicandole lo de los videos en 5 horas
		else 
		{
			//Muestro el Darea
			BlackArea.Show();

			//Lo muestro
			explainPopUp.SetActive(true);

			//Detengo el timer y cuando cierre el panel con el HideRatePopUp() lo resumo. Ya q el timer le pertenece al GameManager, tengo q tirar el reference
			gm.timer.Stop();
			//Detengo el GameManager para evitar completar un game
			gm.isRunning = false;
		}
	}
	public void HideExplainPopUp()
	{
		//Oculto el Darea
		BlackArea.Hide();

		//Activo el game
		gm.isRunning = true;
		
		//Activo el timer
		gm.timer.Resume();

		explainPopUp.SetActive(false);
	}
	/// <summary>
	/// When no ad is ready, the explain-video popup opens over the still-open video popup, so
	/// closing it dismisses both and resumes play.
	/// </summary>
	public void HideExplainVideoPopUp()
	{
		//Oculto el Darea
		BlackArea.Hide();

		//Activo el game
		gm.isRunning = true;
		
		//Activo el timer
		gm.timer.Resume();
		
		explainVideoPopUp.SetActive(false);
		videoPopUp.SetActive(false);
	}

	public void HideVideoPopup()
	{
		//Activo el game
		gm.isRunning = true;
		
		//Activo el timer
		gm.timer.Resume();

		//Oculto el Darea
		BlackArea.Hide();

		videoPopUp.SetActive(false);
	}
	//Se llama desde el btn->elijo el tipo de in game y este method hace lo suyo
	public void StartVideoAd()
	{
		//Deber checkear si el video ya esta cargado
		if(Advertisement.isReady("rewardedVideoZone"))
		{
			//Muesto el video
			Advertisement.Show("rewardedVideoZone", new ShowOptions{resultCallback = result => 
				{
					// Only a completed view grants the hint, matched by the result's enum name.
					// Skipped or failed results add nothing, yet the credit below is spent either
					// way.
					if(result.ToString() == "Finished")
					{
						GeneralCanvas.instance.gameDataObject.numberOfHints += 1;
						GeneralCanvas.instance.SaveGameDataToFile(GeneralCanvas.instance.gameDataObject);

						hintsCountText.text = GeneralCanvas.instance.gameDataObject.numberOfHints.ToString();
					}
				}});

			//Oculto el popup
			HideVideoPopup();

			//Resto el mensaje
			messageCount -= 1;

			//Guardo el valor y lo muestro en pantalla
			messageCountText.text = messageCount.ToString();

			//cambio la animation del mensaje
			messageCountText.transform.parent.transform.parent.gameObject.GetComponent<Animator>().SetInteger("messageCount", messageCount);

			//Guardo el dato a los files
			GeneralCanvas.instance.gameDataObject.messagesCount = messageCount;
			// Persists the spent credit before the video result arrives.
			GeneralCanvas.instance.SaveGameDataToFile(GeneralCanvas.instance.gameDataObject);
		}
		else//Si no esta cargado el video, no se cierra el video pop up y aviso por pop up
		{
			//Muestro el Darea
			BlackArea.Show();

			//Lo muestro
			explainVideoPopUp.SetActive(true);

			//Detengo el timer y cuando cierre el panel con el HideRatePopUp() lo resumo. Ya q el timer le pertenece al GameManager, tengo q tirar el reference
			gm.timer.Stop();

			//Detengo el GameManager para evitar completar un game
			gm.isRunning = false;
		}
	}



	////// MANAGEMENT

	//llamo al BANNER ad y lo hideo
	//No hideo el banner en el start de ninguna scene
	public void HideBanner()
	{
		//asegurarme que existe el banner, cuando la compra se hace en la main scene, no existe el banner y q ouch la joden
		if(banner != null)
		{
			//Hideo el banner
			banner.Hide();
		}
	}
	public void RefreshBanner()
	{
		//asegurarme que existe el banner, cuando la compra se hace en la main scene, no existe el banner y q ouch la joden
		if(banner != null)
		{
			//Refresheo el banner
			banner.Refresh();
		}
	}
	
	//llamo al In-between ad
	//Lo muestro y lo precargo de vuelta en caso de comprarlo y querer mostrarlos igual mas adelante
	public void ShowInterstitial()
	{
		//Muestro in-interstital ad siempre y cuando el user no haya comprado full version en cuyo caso ya no se muestran
		if(GoogleMobileAd.IsInited && !GeneralCanvas.instance.gameDataObject.fullVersionBool)
		{			
			//muestro el in-between ad
			GoogleMobileAd.ShowInterstitialAd();

			//Pre-cargo el next ad
			GoogleMobileAd.LoadInterstitialAd();//Este si no tiene indice, pq ya esta inicializado cuando se llama
		}
	}
}
