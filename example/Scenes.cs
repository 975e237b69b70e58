// The scenes as Unity would load them: every object, name, component and inspector field that the
// scripts look up, and every button wired to the handler its name and panel imply.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's object graph in code: RegisterAll maps scene names to builder methods, and
/// each builder creates objects, adds components, fills their public fields and wires button
/// listeners so the scripts find what they look up by name.
/// </summary>
public static class Scenes
{
	/// <summary>Where Login's four addresses point.</summary>
	public static string serverUrl = "http://127.0.0.1:8080/";

	/// <summary>
	/// Only registers builders; no object is created until SceneManager loads a scene, and City
	/// reads serverUrl when it runs, not when it is registered.
	/// </summary>
	public static void RegisterAll()
	{
		SceneManager.Register("SplashScreen", Splash);
		// This name and "menu" build the same city scene.
		SceneManager.Register("_Carbono2050", City);
		// soundOptions opens "menu": the game's menu is the city map with its welcome panel.
		SceneManager.Register("menu", City);
		// The number only picks the instruction label's name, e.g. 4 gives
		// "t_minijuego-4-instrucciones"; both levels otherwise build the same objects.
		SceneManager.Register("Industria_Brickanoid_4", () => Brickanoid(4));
		SceneManager.Register("Bono_Brickanoid_8", () => Brickanoid(8));
		// Both copter scenes share one builder.
		SceneManager.Register("Transporte_Copter_1", Copter);
		SceneManager.Register("AgriculturaGanaderia_Copter_6", Copter);
	}

	/// <summary>
	/// Creates the object with the given components, then parents it; a null parent leaves it at
	/// the root, as the Brickanoid prefabs are.
	/// </summary>
	static GameObject Obj(string name, Transform parent, params Type[] types)
	{
		var go = new GameObject(name, types);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// RectTransform goes first in the type list, so it is added before the other UI components.
	/// </summary>
	static GameObject UI(string name, Transform parent, params Type[] types) => Obj(name, parent, types.Prepend(typeof(RectTransform)).ToArray());

	/// <summary>
	/// Returns the component rather than its object, for callers that only need the Text, Image or
	/// InputField.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component => UI(name, parent, typeof(T)).GetComponent<T>();

	/// <summary>
	/// Sets all three flags together, so a hidden group is also out of raycasts and fails Host's
	/// click check; MissionButtonClick and OpenAlcaldia flip the same three fields.
	/// </summary>
	static void Show(CanvasGroup cg, bool on)
	{
		cg.alpha = on ? 1 : 0;
		cg.interactable = on;
		cg.blocksRaycasts = on;
	}

	/// <summary>
	/// Every panel also carries an Image, which is where CityNavigation gets the map's Image.
	/// </summary>
	static CanvasGroup Panel(string name, Transform parent, bool shown)
	{
		var cg = UI(name, parent, typeof(CanvasGroup), typeof(Image)).GetComponent<CanvasGroup>();
		Show(cg, shown);
		return cg;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>
	/// Each action becomes a listener in the order given; every button also gets an AudioSource.
	/// </summary>
	static Button Btn(string name, Transform parent, params Action[] calls)
	{
		var b = UI(name, parent, typeof(Image), typeof(Button), typeof(AudioSource)).GetComponent<Button>();
		foreach (Action call in calls) b.onClick.AddListener(call);
		return b;
	}

	/// <summary>
	/// Each call makes a new Sprite carrying only a name, so Show can print which art is set; two
	/// calls with one name give separate objects, as with "rio0" for the welcome screen and the
	/// detail handler.
	/// </summary>
	static Sprite Art(string name) => new Sprite { name = name };

	static void Splash()
	{
		// soundOptions starts first, so the splash's own load of _Carbono2050 is the last one and stays.
		new GameObject("SplashScreen", typeof(soundOptions), typeof(AudioSource), typeof(SplashScreen));
	}

	/// <summary>
	/// Builds the city map, its dialogs, the mission popups, the quiz and the measure detail,
	/// creating each object before the component whose fields point at it.
	/// </summary>
	static void City()
	{
		var cam = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
		var music = new GameObject("GameCtrl", typeof(AudioSource));
		var canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
		// The canvas is centered at half the screen's width and height; CanvasUI copies that
		// position so both layers share one origin.
		canvas.localPosition = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
		var canvasUI = new GameObject("CanvasUI", typeof(RectTransform));
		canvasUI.transform.localPosition = canvas.localPosition;

		// The map and its layers.
		CanvasGroup cityCG = Panel("ImageCityMap", canvas, true);
		var mapRT = (RectTransform)cityCG.transform;
		// The map panel is 3840 by 2160.
		mapRT.sizeDelta = new Vector2(3840, 2160);
		Image baseMap = Add<Image>("base", cityCG.transform);
		Image nubes = Add<Image>("nubes", cityCG.transform);
		Transform mapLayers = UI("MapLayers", cityCG.transform).transform;
		Transform polution = UI("PolutionLayers", cityCG.transform).transform;
		// Each container gets element1 to element7, so the same seven names exist under both
		// MapLayers and PolutionLayers.
		for (int i = 1; i <= 7; i++)
		{
			Add<Image>("element" + i, mapLayers);
			Add<Image>("element" + i, polution);
		}
		Image rubbish = Add<Image>("rubbish", cityCG.transform);
		GameObject bikeLanes = UI("bikeLanes", cityCG.transform);
		GameObject[] gaviotas = { UI("gaviota1", cityCG.transform), UI("gaviota2", cityCG.transform) };
		Image rio = Add<Image>("polucionRio", cityCG.transform);
		// The order is car1, car2, bus1, bus2; the detail handler later takes the first two as
		// cars and the rest as buses.
		var vehicles = new List<VechicleAspect>();
		foreach (string v in new[] { "car1", "car2", "bus1", "bus2" })
		{
			GameObject go = UI(v, cityCG.transform, typeof(Image));
			var va = go.AddComponent<VechicleAspect>();
			va.normalAspect = Art(v + "_normal");
			va.ecoAspect = Art(v + "_eco");
			va.smoke = UI(v + "_smoke", go.transform);
			va.spark = UI(v + "_spark", go.transform);
			vehicles.Add(va);
		}
		// ToArray runs the lazy Select once, so each tunnel object is created exactly once; index
		// 0 is the background and index 1 the foreground controller.
		var tunnels = new[] { "tunnelBg", "tunnelFg" }.Select(n =>
		{
			var t = UI(n, cityCG.transform, typeof(Image)).AddComponent<TunnelMaskController>();
			t.normalSprite = Art(n + "_normal");
			t.greenSprite = Art(n + "_green");
			return t;
		}).ToArray();
		// A 700 by 20 progress bar with PuntoBarra as its child, shared by the welcome, login and
		// detail scripts.
		var barra = (RectTransform)UI("Barra", canvas, typeof(Image)).transform;
		barra.sizeDelta = new Vector2(700, 20);
		Transform punto = UI("PuntoBarra", barra, typeof(Image)).transform;
		Text percent = Label("t_percent", canvas);

		// The dialogs.
		CanvasGroup darker = Panel("PopupDarker", canvasUI.transform, true);
		// The darker and the welcome panel start shown; the other four dialogs start hidden.
		CanvasGroup welcomeCG = Panel("ImagePopupMision", canvasUI.transform, true);
		CanvasGroup loginCG = Panel("ImagePopupLogin", canvasUI.transform, false);
		CanvasGroup libreCG = Panel("ImagePopupJuegoLibre", canvasUI.transform, false);
		CanvasGroup prefsCG = Panel("ImagePopupPreferencias", canvasUI.transform, false);
		CanvasGroup syncCG = Panel("ImagePopupSincronizar", canvasUI.transform, false);

		// ToArray again fixes one creation per name; index 0 is the music check and index 1 the
		// effects check for every script that takes both.
		var checks = new[] { "b_check-musica", "b_check-fx" }.Select(n =>
		{
			var c = Btn(n, prefsCG.transform).gameObject.AddComponent<CheckHandler>();
			// The check's own toggle is its only listener, since Btn was given no actions.
			c.GetComponent<Button>().onClick.AddListener(c.handlerOnOff);
			c.canvas = canvas;
			c.canvasUI = canvasUI.transform;
			c.gameCtrl = music.transform;
			return c;
		}).ToArray();

		var welcome = welcomeCG.gameObject.AddComponent<WelcomeScreen>();
		welcome.darkerCG = darker;
		welcome.loginCG = loginCG;
		welcome.juegolibreCG = libreCG;
		welcome.preferenciasCG = prefsCG;
		welcome.sincronizarCG = syncCG;
		welcome.puntoBarra = punto;
		welcome.barra = barra;
		welcome.grayCloudsColor = Color.grey;
		welcome.nubes = nubes;
		welcome.baseMap = baseMap;
		welcome.mapLayersContainer = mapLayers;
		welcome.polutionLayersContainer = polution;
		welcome.musicHandler = checks[0];
		welcome.fxHandler = checks[1];
		welcome.rubbishImage = rubbish;
		welcome.bikeLanes = bikeLanes;
		welcome.gaviotas = gaviotas;
		welcome.polucionRio = rio;
		welcome.basePolutionRio = Art("rio0");
		Btn("b_bienvenida-login", welcomeCG.transform, welcome.fadeFromWelcomeToLogin);
		Btn("b_bienvenida-juegolibre", welcomeCG.transform, welcome.fadeFromWelcomeToJuegolibre);
		Btn("b_juegolibre-comenzar", libreCG.transform, welcome.juegolibreFadeOut);
		Btn("b_juegolibre-volver", libreCG.transform, welcome.fadeFromJuegolibreToWelcome);

		// Login and sync.
		Add<InputField>("input_email", loginCG.transform);
		Add<InputField>("input_password", loginCG.transform);
		Label("t_login-check-answer", loginCG.transform);
		// No listener yet: the Login script it calls is created below, and checkLogin is attached
		// once it exists.
		Button comenzar = Btn("b_login-comenzar", loginCG.transform);
		Label("t_login-comenzar", comenzar.transform, "Comenzar");
		Button volver = Btn("b_login-volver", loginCG.transform, welcome.fadeFromLoginToWelcome);
		Btn("b_login-cerrar", loginCG.transform, welcome.loginFadeOut);
		Text syncError = Label("t_sincronizar-error", syncCG.transform, "Error al sincronizar");
		Button syncSend = Btn("b_sincronizar-enviar", syncCG.transform);
		// Closing the sync dialog hides it and the darker directly, with no script involved.
		Button syncClose = Btn("b_sincronizar-cerrar", syncCG.transform, () => { Show(syncCG, false); Show(darker, false); });
		var login = loginCG.gameObject.AddComponent<Login>();
		login.url = serverUrl + "login";
		login.urlQuiz = serverUrl + "quizz";
		login.urlDataScore = serverUrl + "bonuscoins";
		login.urlSinc = serverUrl + "gamesinc";
		login.darkerCG = darker;
		login.puntoBarra = punto;
		login.barra = barra;
		login.nubes = nubes;
		login.mapLayersContainer = mapLayers;
		login.polutionLayersContainer = polution;
		login.musicHandler = checks[0];
		login.fxHandler = checks[1];
		login.errorLabel = syncError;
		login.textSubmitButton = comenzar.gameObject;
		login.backButton = volver.gameObject;
		login.syncCG = syncCG;
		login.syncButton = syncSend.gameObject;
		login.syncCloseButton = syncClose.gameObject;
		comenzar.onClick.AddListener(login.checkLogin);
		syncSend.onClick.AddListener(login.btnSincronizacion);

		// Preferences.
		Button sesion = Btn("b_sesion", prefsCG.transform, welcome.handlerSessionButton);
		// The session label is a SessionTextHandler object that also holds a Text on the same
		// object.
		var sessionText = Add<SessionTextHandler>("t_sesion", sesion.transform);
		sessionText.gameObject.AddComponent<Text>();
		Btn("b_preferencias-volver", prefsCG.transform, welcome.fadeFromPreferenciasToWelcome);
		Btn("b_preferencias-login", prefsCG.transform, welcome.fadeFromPreferenciasToLogin);
		Btn("b_preferencias-sincronizar", prefsCG.transform, welcome.fadeFromPreferenciasToSincronizar);
		var prefsButton = Obj("Btn_preferencias", canvas, typeof(RectTransform), typeof(Image), typeof(Button), typeof(AudioSource));
		// Opening preferences shows the darker and the panel, then asks the session handler to
		// update its text.
		prefsButton.GetComponent<Button>().onClick.AddListener(() => { Show(darker, true); Show(prefsCG, true); sessionText.UpdateSessionText(); });

		// Mission popups, alcaldía and quiz.
		GameObject popups = UI("Popups", canvasUI.transform);
		var launcher = popups.AddComponent<MinigamesLauncher>();
		var popupTexts = popups.AddComponent<PopupTexts>();
		login.Popups = popups;
		CanvasGroup alcaldiaCG = Panel("ImagePopupAlcaldia", popups.transform, false);
		var openAlcaldia = alcaldiaCG.gameObject.AddComponent<OpenAlcaldia>();
		openAlcaldia.coinsText = Label("t_alcaldia-creditos", alcaldiaCG.transform);
		openAlcaldia.bonusText = Label("t_alcaldia-bono", alcaldiaCG.transform);

		// The detail panel sits under CanvasUI, not under Popups.
		CanvasGroup detailCG = Panel("ImagePopupDetalleMedida", canvasUI.transform, false);
		var detail = detailCG.gameObject.AddComponent<AlcaldiaDetailHandler>();
		var missions = new MissionButtonClick[8];
		// Builds the eight missions, numbered 1 to 8 in names and handler arguments, while array
		// slots run 0 to 7.
		for (int n = 1; n <= 8; n++)
		{
			// A per-iteration copy for the lambdas: n is one variable shared by all iterations and
			// ends at 9, so closures over n would all pass 9 instead of 1 to 8.
			int i = n;
			// Names run ImagePopup01 to ImagePopup08.
			CanvasGroup popup = Panel("ImagePopup0" + n, popups.transform, false);
			Label("t_popup-minijuego-" + n + "-titulo", popup.transform);
			Label("t_popup-minijuego-" + n + "-texto", popup.transform);
			Btn("b_Quiz-" + n, popup.transform, launcher.goToQuizGame);
			Button play = Btn("b_Minijuego-" + n, popup.transform);
			Label("t_jugar-" + n, play.transform, "Jugar");
			var starter = play.gameObject.AddComponent<MinigameButtonClick>();
			starter.cgBackground = darker;
			starter.cgPopup = popup;
			// minigameSelected(i) is registered before startMinigame, so the launcher is handed
			// the mission number first.
			play.onClick.AddListener(() => launcher.minigameSelected(i));
			play.onClick.AddListener(starter.startMinigame);
			Btn("b_alcaldia-" + n, popup.transform, launcher.alcaldiaFadeIn, openAlcaldia.openAlcaldia);
			Btn("b_medidas-" + n, popup.transform, () => detail.fromPopupToDetalle(i));
			// Close buttons are made bare, then given the close script and its handler, since the
			// handler belongs to a component added after the button exists.
			var close = Btn("b_cerrar-" + n, popup.transform).gameObject.AddComponent<PopupCloseButtonClick>();
			close.imageCityMap = cityCG;
			close.imagePopupDarker = darker;
			close.GetComponent<Button>().onClick.AddListener(close.clickHandleButtonClose);

			// Mission buttons are children of the city map, so once missionSelected sets the map's
			// group non-interactable, Host.Click refuses every mission button while that stays
			// false.
			var mission = Obj("b_mision-" + n, cityCG.transform, typeof(RectTransform), typeof(Image), typeof(Button)).AddComponent<MissionButtonClick>();
			mission.cgPopup = popup;
			mission.cgDarker = darker;
			mission.cgCityMap = cityCG;
			mission.popupTexts = popupTexts;
			mission.GetComponent<Button>().onClick.AddListener(() => mission.missionSelected(i));
			missions[n - 1] = mission;
			// The alcaldía panel gets one button per mission, each passing its own number to the
			// detail handler.
			Btn("b_alcaldia-mision-" + n, alcaldiaCG.transform, () => detail.setAlcaldiaTextsDetail(i));
		}
		var closeAlcaldia = Btn("b_alcaldia-cerrar", alcaldiaCG.transform).gameObject.AddComponent<PopupCloseButtonClick>();
		closeAlcaldia.imageCityMap = cityCG;
		closeAlcaldia.imagePopupDarker = darker;
		closeAlcaldia.GetComponent<Button>().onClick.AddListener(closeAlcaldia.clickHandleButtonClose);
		// EasyMoney is registered before openAlcaldia, which rereads the coin and bonus totals
		// into the labels.
		Btn("b_easymoney", alcaldiaCG.transform, detail.EasyMoney, openAlcaldia.openAlcaldia);

		// The quiz panel holds three hidden sub-panels, before, question and result, and an
		// AudioSource beside the controller.
		CanvasGroup quizCG = Panel("ImagePopupQuizs", popups.transform, false);
		var quiz = quizCG.gameObject.AddComponent<QuizController>();
		quizCG.gameObject.AddComponent<AudioSource>();
		CanvasGroup before = Panel("ImagePopupBeforeQuiz", quizCG.transform, false);
		Btn("b_quiz-comenzar", before.transform, quiz.StartNewRound);
		Btn("b_quiz-salir", before.transform, quiz.fromBeforeToMap);
		CanvasGroup question = Panel("ImagePopupQuizQuestion", quizCG.transform, false);
		Label("game-0-quiz-0-pregunta", question.transform);
		GameObject answers = UI("Answers", question.transform);
		// Six answer buttons; answer is declared inside the loop, so each closure passes its own
		// text, "1" to "6".
		for (int k = 1; k <= 6; k++)
		{
			string answer = k.ToString();
			Button b = Btn("b_quiz-answer-" + k, answers.transform, () => quiz.CheckQuestion(answer));
			Label("game-0-quiz-0-respuesta-" + k, b.transform);
		}
		Btn("b_quiz-question-salir", question.transform, quiz.fromQuestionToMap);
		CanvasGroup result = Panel("ImagePopupQuizResult", quizCG.transform, false);
		var resultController = result.gameObject.AddComponent<QuizResultController>();
		resultController.resultText = Label("t_quiz-resultado", result.transform);
		resultController.creditsText = Label("t_quiz-creditos", result.transform);
		resultController.retryButton = Btn("b_quiz-reintentar", result.transform, quiz.fromResultToQuestion).gameObject;
		Btn("b_quiz-resultado-salir", result.transform, quiz.fromResultToMap);
		Btn("b_quiz-mision", result.transform, quiz.BackToCurrentMission);
		quiz.cityCG = cityCG;
		quiz.darkerCG = darker;
		quiz.buttonsContainer = answers;
		quiz.gameCtrl = music;
		quiz.resultController = resultController;
		// The quiz gets all eight mission buttons in mission order.
		quiz.missionButtons = missions;

		// The measure detail and its slides.
		detail.btnLeft = Btn("b_detalle-anterior", detailCG.transform, detail.goToSlideToRight).GetComponent<Image>();
		detail.btnRight = Btn("b_detalle-siguiente", detailCG.transform, detail.goToSlideToLeft).GetComponent<Image>();
		Btn("b_detalle-volver", detailCG.transform, detail.fromDetailToAlcaldia);
		detail.warningMessageText = Label("t_detalle-aviso", detailCG.transform);
		detail.slideContainer = UI("Slides", detailCG.transform);
		// The slide container starts 834 units to the right.
		detail.slideContainer.transform.localPosition = new Vector3(834, 0, 0);
		var slides = new CanvasGroup[3];
		// Three slides, all shown, each with six text labels, an item image and a buy button
		// passing 1 to 3.
		for (int s = 1; s <= 3; s++)
		{
			int item = s;
			CanvasGroup slide = slides[s - 1] = Panel("Slide" + s, detail.slideContainer.transform, true);
			foreach (string part in new[] { "subtitulo", "descripcion", "emisiones-texto", "creditos", "emisiones-numero", "coste" })
				Label("t_item-detalle-" + s + "-" + part, slide.transform);
			Add<Image>("i_item-detalle-" + s + "-item", slide.transform);
			Btn("b_comprar-" + s, slide.transform, () => detail.salesHandler(item));
		}
		detail.slide1 = slides[0];
		detail.slide2 = slides[1];
		detail.slide3 = slides[2];
		detail.alcaldiaCG = alcaldiaCG;
		detail.mapLayersContainer = mapLayers;
		detail.polutionLayersContainer = polution;
		detail.nubes = nubes;
		detail.baseMap = baseMap;
		detail.puntoBarra = punto;
		detail.allPopups = popups.transform;
		detail.barra = barra;
		detail.openAlcaldia = openAlcaldia;
		// Three bar colours in order red, amber, green; the river sprites likewise run rio0 to
		// rio2.
		detail.barColors = new[] { Color.red, new Color(1, 0.8f, 0), Color.green };
		detail.polucionRio = rio;
		detail.polucionRioSprites = new[] { Art("rio0"), Art("rio1"), Art("rio2") };
		detail.gaviotas = gaviotas;
		// Relies on the vehicle order above: car1 and car2 as cars, bus1 and bus2 as buses.
		detail.cars = vehicles.Take(2).ToList();
		detail.buses = vehicles.Skip(2).ToList();
		detail.bikeLanes = bikeLanes;
		detail.percentText = percent;
		detail.tunnelMaskControllerBg = tunnels[0];
		detail.tunnelMaskControllerFg = tunnels[1];
		detail.rubbishImage = rubbish;

		var nav = cam.gameObject.AddComponent<CityNavigation>();
		nav.cam = cam;
		nav.cityMap = cityCG.GetComponent<Image>();
		nav.cityMapRectTransform = mapRT;
		nav.canvasUI = canvasUI;
	}

	/// <summary>
	/// Builds one Brickanoid level: camera, star background, instructions, four prefabs, then the
	/// paddle, ball, walls and a row of five blocks under Level.
	/// </summary>
	static void Brickanoid(int n)
	{
		var cam = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
		// An orthographic size of 12 is a half-height of 12 units, the same y as WallTop.
		cam.orthographicSize = 12;
		var stars = new GameObject("Stars", typeof(Renderer), typeof(moveStars));
		stars.GetComponent<Renderer>().material = new Material { name = "Stars" };
		var instructions = new GameObject("Instrucciones", typeof(RectTransform), typeof(MinijuegosTexts));
		Label("t_minijuego-" + n + "-instrucciones", instructions.transform);

		// The four prefab sources are made without a parent, and their tags are set before
		// MakePrefab is called on them.
		GameObject explosionParticle = Obj("ExplosionParticle", null, typeof(Renderer), typeof(explosionParticle));
		GameObject explosion = Obj("Explosion", null, typeof(Renderer), typeof(ParticleSystem), typeof(explosion));
		explosion.GetComponent<explosion>().explosionParticle = explosionParticle;
		GameObject powerup = Obj("Powerup", null, typeof(Renderer), typeof(Collider), typeof(Rigidbody), typeof(powerupController));
		powerup.tag = "Powerup";
		GameObject bullet = Obj("Bullet", null, typeof(Collider), typeof(Rigidbody));
		bullet.tag = "Bullet";
		foreach (GameObject prefab in new[] { explosionParticle, explosion, powerup, bullet })
			SceneManager.MakePrefab(prefab);

		Transform level = new GameObject("Level", typeof(ScoreScript)).transform;
		GameObject paddle = Obj("Paddle", level, typeof(Collider), typeof(AudioSource));
		paddle.tag = "Player";
		// The paddle sits at y -9, with its shoot points 1.5 units to either side and 0.5 up.
		paddle.transform.localPosition = new Vector3(0, -9, 0);
		var player = paddle.AddComponent<playerController>();
		player.leftShootPos = Obj("LeftShootPos", paddle.transform);
		player.leftShootPos.transform.localPosition = new Vector3(-1.5f, 0.5f, 0);
		player.rightShootPos = Obj("RightShootPos", paddle.transform);
		player.rightShootPos.transform.localPosition = new Vector3(1.5f, 0.5f, 0);
		player.bullet = bullet;
		GameObject ball = Obj("Ball", level, typeof(Collider), typeof(Rigidbody), typeof(AudioSource), typeof(ballController));
		ball.tag = "Ball";
		ball.transform.localPosition = new Vector3(0, -8, 0);
		// The ball starts one unit above the paddle with velocity 15 along y.
		ball.GetComponent<Rigidbody>().velocity = new Vector3(0, 15, 0);
		// Side walls at x -17 and 17 and the top wall at y 12, all tagged Wall.
		foreach (var (name, x, y) in new[] { ("WallLeft", -17f, 0f), ("WallRight", 17f, 0f), ("WallTop", 0f, 12f) })
		{
			GameObject wall = Obj(name, level, typeof(Collider));
			wall.tag = "Wall";
			wall.transform.localPosition = new Vector3(x, y, 0);
		}
		// Found by name after the loop, so WallTop alone gets DestroyOnTouch.
		level.FindChild("WallTop").gameObject.AddComponent<DestroyOnTouch>();
		// BallLost gets a collider and tag but no position of its own.
		Obj("BallLost", level, typeof(Collider)).tag = "BallLost";

		var types = new[] { blockScript.BlockType.Red, blockScript.BlockType.Gray, blockScript.BlockType.Blue, blockScript.BlockType.Green, blockScript.BlockType.White };
		for (int i = 0; i < types.Length; i++)
		{
			GameObject go = Obj("Block-" + (i + 1), level, typeof(SpriteRenderer), typeof(Collider), typeof(AudioSource));
			// Blocks sit at y 6 with x = -8 + 4i: -8, -4, 0, 4, 8 for i from 0 to 4.
			go.transform.localPosition = new Vector3(-8 + 4 * i, 6, 0);
			go.GetComponent<SpriteRenderer>().material = new Material { name = "Block" };
			var block = go.AddComponent<blockScript>();
			block.blockType = types[i];
			// Every block gets the same nine-colour table.
			block.blockColor = new[] { Color.red, Color.green, new Color(0, 0, 1), Color.grey, new Color(1, 0.5f, 0.8f), new Color(1, 0.6f, 0), new Color(0, 1, 1), new Color(1, 1, 0), Color.white };
			block.explosion = explosion;
			block.powerup = powerup;
			// The last block always drops a powerup, so a player can try one.
			block.powerupChance = i == types.Length - 1 ? 1f : 0.1f;
		}
	}

	/// <summary>
	/// "hit Obstacle copter" reaches CollisionCheck as OnTriggerEnter2D, because copter carries a
	/// Collider2D; GameScene's Start clears gameOver on each load.
	/// </summary>
	static void Copter()
	{
		new GameObject("GameScene", typeof(GameScene));
		new GameObject("copter", typeof(Collider2D));
		new GameObject("Obstacle", typeof(Collider2D), typeof(CollisionCheck));
	}
}
