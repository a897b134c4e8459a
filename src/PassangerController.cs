/*
 * Collects passenger coins into an on-screen reserve and, when flushed, animates them out while
 * crediting their rewards. AddCoin places each new coin in a two-column grid and records its id
 * and reward in parallel arrays. FlushCoins moves the count into flushingCoins, credits money
 * through StartCoinAnimation and sets isFlushing, so Update drives FlushingAnimation and
 * CoinAnimation by the time elapsed since the flush. WasteCoins drops the coins with no reward or
 * animation. StartMoneyBG and FinishMoneyBG raise and lower the money holder on their own, and
 * while it is up the flush leaves the holder alone. Start must run first, since it sizes every
 * per-coin array and prepares the two icon materials.
 */
using UnityEngine;

public class PassangerController : MonoBehaviour {
	/// <summary>
	/// Count of coins held now; it is also the next free index in takenCoinIndices and
	/// passengerReward.
	/// </summary>
	private int collectedCoins;

	/// <summary>
	/// Coin objects indexed by coin id; AddCoin's id selects one directly.
	/// </summary>
	public Transform[] coinList;
	/// <summary>
	/// For each coin in coinList, the first descendant whose name contains "Back"; its renderer
	/// receives the reward-colour material.
	/// </summary>
	Transform[] coinsBack;

	/// <summary>
	/// Local-space origin of the collected-coin grid; Start shifts its x by the screen aspect
	/// ratio.
	/// </summary>
	public Vector3 refPosition;
	/// <summary>
	/// World position of the first slot that coins fly to during a flush; slot i lies
	/// i*horizontalMargin to the right.
	/// </summary>
	public Vector3 refPositionUp;

	public float verticalMargin;
	public float horizontalMargin;

    /// <summary>
    /// flushingTime is the Time.time of the flush, and flushingCoins keeps the flushed count after
    /// collectedCoins is reset, so the animations can still read the first flushingCoins entries of
    /// takenCoinIndices and passengerReward.
    /// </summary>
    private bool isFlushing;
    private float flushingTime;
    public float flushingDuration;
    private int flushingCoins;

    public Transform coinRezerveDown;

    public Transform checkpointText;

    public Transform moneyHolder;
    
    /// <summary>
    /// Start sets this from the selected driver, replacing any Inspector value; it bounds AddCoin
    /// and sizes the per-coin arrays.
    /// </summary>
    public int maxCoinReserve;

    /// <summary>
    /// Per flushed coin: the cached unit direction of its flight, and the Time.time when it was
    /// launched.
    /// </summary>
    private Vector3[] coinDistances;
    private float[] coinTimes;

    /// <summary>
    /// Fractions of flushingDuration: the reserve rises during the first 0.2, coins fly during the
    /// next 0.4, and everything descends during the last 0.2.
    /// </summary>
    private float rezerveAnimTime = 0.2f;
    private float floatAnimTime = 0.4f;
    private Vector3 coinRezerveUpFloatingVector = Vector3.up;

    public float coinsRezerveDownY;
    private float coinsRezerveDownStartingY;

    /// <summary>
    /// Fixed vertical offset of checkpointText above coinRezerveDown, kept while the reserve moves.
    /// </summary>
    private float checkpointTextPositionToCoinsRezerveY;
    private float moneyPositionY;
    private float moneyStartingPositionY;

    /// <summary>
    /// Coin ids in collection order, used to find coinList entries and to reject duplicates.
    /// </summary>
    private int[] takenCoinIndices;

    public ReadMoneyFromPlayerPrefs money;
    private int[] passengerReward;

    public GameObject moneyIcon;

    public Material glowingMoney;
    public Material normalMoney;

    private Vector3 startingMoneyIconScale;

    public bool isCoinAnimationStarted;

    public GameObject floatingMoney;
    private Vector3 startingFloatingMoneyPosition;
    private string floatingMoneyText;

    /// <summary>
    /// Stays 0 until the flush reaches its coin phase; after that it counts which reward the
    /// floating text shows.
    /// </summary>
    private int coinAnimationStepCount;

    private float moneyFrequency = 0.5f;

    private bool isMoneyBGAnimationUpStarted;
    private bool isMoneyBGAnimationDownStarted;

    /// <summary>
    /// True from StartMoneyBG until MoneyBackgroundDown finishes; while it is true the flush never
    /// moves moneyHolder down.
    /// </summary>
    private bool isEDSAnimationActive;
    public GameObject edsMoneyImage;

    /// <summary>
    /// Time.time when the current icon pulse began.
    /// </summary>
    private float lastMoneyAnimStarted;

    public CoinSource coinSource;

    public CoinSoundController coinSound;

    /// <summary>
    /// previousCoinNumber is the last launched-coin count seen; startingCoinNumber is where the
    /// per-frame flight loop begins.
    /// </summary>
    private int previousCoinNumber;
    private int startingCoinNumber;

    /// <summary>
    /// Slot 0 is coinsBack[0]'s own shared material and holds the first coin's colour; slot 1 is a
    /// copy used for every other colour.
    /// </summary>
    private Material[] sharedIconMaterial;
    private Material createdMaterial;

    private int firstCoinColorIndex;

    private iPhoneGeneration[] targetDeviceiPhone5 = new iPhoneGeneration[]{iPhoneGeneration.iPodTouch5Gen, iPhoneGeneration.iPodTouchUnknown, iPhoneGeneration.iPhone5, iPhoneGeneration.iPhone5C, iPhoneGeneration.iPhone5S, iPhoneGeneration.iPhone6, iPhoneGeneration.iPhone6Plus};
    private iPhoneGeneration[] targetDeviceiPhone4 = new iPhoneGeneration[]{iPhoneGeneration.iPhone3GS, iPhoneGeneration.iPhone4, iPhoneGeneration.iPhone4S};

    /// <summary>
    /// Start shifts refPosition.x by basePositionShift for each unit of aspect ratio above
    /// baseAspectRatio.
    /// </summary>
    private float basePositionShift = 1.705f;
    private float baseAspectRatio = 1.33f;

    /// <summary>
    /// Multiplier applied to each coinColors channel before it goes to the shader; a channel of 255
    /// becomes about 0.99.
    /// </summary>
    private float OneDivide255 = 0.0039f;

	// Use this for initialization
	void Start () {
        // Higher driver indices allow more coins and move the flight row left by extra margins;
        // driver 2, for example, holds 12 coins and starts two margins left. An unknown index
        // behaves like driver 2.
        switch(GameManager.getSelectedDriver()) {
		    case 0: maxCoinReserve = 8; break;
		    case 1: refPositionUp.x -= horizontalMargin ; maxCoinReserve = 10;  break;
		    case 2: refPositionUp.x -= 2*horizontalMargin; maxCoinReserve = 12; break;
		    case 3: refPositionUp.x -= 3*horizontalMargin; maxCoinReserve = 14; break;
		    case 4: refPositionUp.x -= 3*horizontalMargin; maxCoinReserve = 14; break;
            default: Debug.Log("Can be changed for Nebo");
                     refPositionUp.x -= 2*horizontalMargin; maxCoinReserve = 12; break;
	    }

        // Every per-coin array has length maxCoinReserve, so a collection index never runs past
        // it.
        coinDistances = new Vector3[maxCoinReserve];
        coinTimes = new float[maxCoinReserve];
        takenCoinIndices = new int[maxCoinReserve];
        passengerReward = new int[maxCoinReserve];

		collectedCoins = 0;

        // Divides the long side by the short side, so portrait and landscape give the same ratio.
        float currentAspectRatio;
        if(Screen.width > Screen.height) {
            currentAspectRatio = (float)Screen.width / Screen.height;
        }
        else {
            currentAspectRatio = (float)Screen.height / Screen.width;
        }

        // For 16:9 the ratio is 1.778 and the difference about 0.448, so refPosition.x moves about
        // 0.76 to the right; 4:3 leaves it nearly unchanged.
        float aspectRatioDifference = currentAspectRatio - baseAspectRatio;

        refPosition.x += basePositionShift * aspectRatioDifference;

        // Passing true to GetComponentsInChildren also searches inactive children; a coin with no
        // matching child leaves its entry null.
        coinsBack = new Transform[coinList.Length];
        for(int i = 0; i < coinList.Length; i++) {
            Transform[] childrenList = coinList[i].GetComponentsInChildren<Transform>(true);

            foreach(Transform child in childrenList) {
                if(child.name.Contains("Back")) {
                    coinsBack[i] = child;
                    break;
                }
            }
        }

        startingMoneyIconScale = moneyIcon.transform.localScale;

        startingFloatingMoneyPosition = floatingMoney.transform.position;
        floatingMoney.SetActive(false);

        flushingTime = 0f;

        // Records the rest positions that the flush returns to.
        coinsRezerveDownStartingY = coinRezerveDown.localPosition.y;
        checkpointTextPositionToCoinsRezerveY = checkpointText.localPosition.y - coinsRezerveDownStartingY;

        moneyStartingPositionY = moneyHolder.localPosition.y;
        // The holder keeps the same vertical distance below the reserve once the reserve is raised
        // to coinsRezerveDownY.
        moneyPositionY = coinsRezerveDownY - (coinsRezerveDownStartingY - moneyStartingPositionY);

        // Parks the floating text at y -0.1, the height at which CoinAnimation treats it as
        // finished.
        Vector3 dummyFloatPos = startingFloatingMoneyPosition;
        dummyFloatPos.y = -0.1f;
        floatingMoney.transform.position = dummyFloatPos;
        floatingMoney.SetActive(false);
        moneyIcon.SetActive(false);

        isCoinAnimationStarted = false;

        // Slot 0 is the asset itself, so changing its colour affects every renderer that shares
        // it; slot 1 is a new copy that OnDisable destroys through createdMaterial.
        sharedIconMaterial = new Material[2];
        sharedIconMaterial[0] = coinsBack[0].renderer.sharedMaterial;
        sharedIconMaterial[1] = new Material(coinsBack[0].renderer.sharedMaterial);

        // Seeds both slots with the first two coin colours before any coin is collected.
        Vector4 colorToAdd = Vector4.zero;
        colorToAdd.x = ChangeCoinColor.coinColors[0].r * OneDivide255;
        colorToAdd.y = ChangeCoinColor.coinColors[0].g * OneDivide255;
        colorToAdd.z = ChangeCoinColor.coinColors[0].b * OneDivide255;
        colorToAdd.w = ChangeCoinColor.coinColors[0].a * OneDivide255;
        sharedIconMaterial[0].SetVector("_echoRGBA", colorToAdd);

        colorToAdd.x = ChangeCoinColor.coinColors[1].r * OneDivide255;
        colorToAdd.y = ChangeCoinColor.coinColors[1].g * OneDivide255;
        colorToAdd.z = ChangeCoinColor.coinColors[1].b * OneDivide255;
        colorToAdd.w = ChangeCoinColor.coinColors[1].a * OneDivide255;
        sharedIconMaterial[1].SetVector("_echoRGBA", colorToAdd);

        createdMaterial = sharedIconMaterial[1];
    }

	// Update is called once per frame
	void Update () {
		// The four animations run on independent flags, so several can run in the same frame.
		if(isFlushing) {
			FlushingAnimation();
		}

        if(isCoinAnimationStarted) {
            CoinAnimation();
        }

        if(isMoneyBGAnimationUpStarted) {
            MoneyBackgroundUp();
        }

        if(isMoneyBGAnimationDownStarted) {
            MoneyBackgroundDown();
        }
	}

	//Adds a coin on coin list
	public Vector3 AddCoin(int id, int reward) {
        // Returns Vector3.zero when the reserve is full or the id is already held; otherwise
        // returns the coin's new local position.
        if(collectedCoins < maxCoinReserve) {
            bool coinTakenBefore = false;
            for(int i = 0; i < collectedCoins; i++) {
                if(takenCoinIndices[i] == id) {
                    coinTakenBefore = true;
                }
            }

            if(!coinTakenBefore) {
                // Writes at the current count and increments it only afterwards, keeping rewards
                // and ids aligned.
                passengerReward[collectedCoins] = reward;

                takenCoinIndices[collectedCoins] = id;

                coinList[id].gameObject.SetActive(true);

                // Integer division groups rewards into colour bands; with a minimum of 10 and an
                // interval of 5, a reward of 22 gives (22-10)/5 = 2.
                int colorIndex = reward - GameManager.minPassangerReward;
                colorIndex = colorIndex / GameManager.passangerRewardInterval;
                // Runs before collectedCoins++, so the first coin reaches ChangeIconColor with a
                // count of 0.
                ChangeIconColor(id, colorIndex);

    			Vector3 coinPosition = coinList[id].localPosition;
    			// Fills two columns from the bottom up; the fourth coin (count 3) goes to column
    			// 1, row 1.
    			coinPosition.x = refPosition.x + (collectedCoins%2)*horizontalMargin;
    			coinPosition.y = refPosition.y + (collectedCoins/2)*verticalMargin;
    			coinPosition.z = refPosition.z;
    			coinList[id].localPosition = coinPosition;

    			collectedCoins++;

                if(id < 9) {
                    coinSound.AddCoinSound(true);
                }
                else {
                    coinSound.AddCoinSound(false);
                }

    			return coinPosition;
            }
            else {
                return Vector3.zero;
            }
		}
        else {
		    return Vector3.zero;
        }
	}

    private void ChangeIconColor(int id, int colorIndex) {
        // The first coin fixes slot 0's colour and remembers its band.
        if(collectedCoins == 0) {
            Vector4 colorToAdd = Vector4.zero;
            colorToAdd.x = ChangeCoinColor.coinColors[colorIndex].r * OneDivide255;
            colorToAdd.y = ChangeCoinColor.coinColors[colorIndex].g * OneDivide255;
            colorToAdd.z = ChangeCoinColor.coinColors[colorIndex].b * OneDivide255;
            colorToAdd.w = ChangeCoinColor.coinColors[colorIndex].a * OneDivide255;
            sharedIconMaterial[0].SetVector("_echoRGBA", colorToAdd);

            coinsBack[id].renderer.sharedMaterial = sharedIconMaterial[0];

            firstCoinColorIndex = colorIndex;
        }
        else if(colorIndex == firstCoinColorIndex) {
            coinsBack[id].renderer.sharedMaterial = sharedIconMaterial[0];
        }
        else {
            // Any other band overwrites slot 1; all such coins share that one material, so earlier
            // ones take the latest colour too.
            Vector4 colorToAdd = Vector4.zero;
            colorToAdd.x = ChangeCoinColor.coinColors[colorIndex].r * OneDivide255;
            colorToAdd.y = ChangeCoinColor.coinColors[colorIndex].g * OneDivide255;
            colorToAdd.z = ChangeCoinColor.coinColors[colorIndex].b * OneDivide255;
            colorToAdd.w = ChangeCoinColor.coinColors[colorIndex].a * OneDivide255;
            sharedIconMaterial[1].SetVector("_echoRGBA", colorToAdd);

            coinsBack[id].renderer.sharedMaterial = sharedIconMaterial[1];
        }
    }

    public int NumOfCoins() {
		return collectedCoins;
	}

	//Empties the coin list
	public void FlushCoins() {
		flushingTime = Time.time;
		isFlushing = true;

        // GameManager receives the count before it is reset.
        GameManager.AddCoin(collectedCoins);

        // Detaches coins by id; the ids and rewards stay in the arrays for the animation.
        for(int i = 0; i < collectedCoins; i++) {
            coinSource.DetachCoin(takenCoinIndices[i]);
        }

        // Order matters: flushingCoins must be set before StartCoinAnimation, which credits that
        // many rewards.
        flushingCoins = collectedCoins;
        collectedCoins = 0;

        firstCoinColorIndex = 0;

        // Resets the flight bookkeeping so the next flush launches from coin 0.
        previousCoinNumber = 0;
        startingCoinNumber = 0;

        // With no coins, isFlushing still runs the text-only branch of FlushingAnimation.
        if(flushingCoins > 0) {
            StartCoinAnimation();
            coinSound.FlushCoinSound();
        }
	}

	/// <summary>
	/// Drops the held coins, hiding each one at once and clearing its reward, with no money
	/// credited and no flush animation.
	/// </summary>
	public void WasteCoins() {
		for(int i = 0; i < collectedCoins; i++) {
            coinSource.DetachCoin(takenCoinIndices[i]);

			coinList[takenCoinIndices[i]].gameObject.SetActive(false);
		}

        for(int i = 0; i < collectedCoins; i++) {
            passengerReward[i] = 0;
        }

        coinSound.WasteCoins();

		collectedCoins = 0;

        firstCoinColorIndex = 0;
	}

    void MoneyBackgroundUp() {
        // The speed spreads the reserve's full travel over 0.2*flushingDuration; a travel of 2
        // with flushingDuration 5 moves 2 per second, so the holder keeps pace with the reserve.
        float amountOfCoinAnimationToThisFrame = (coinsRezerveDownY - coinsRezerveDownStartingY) * (Time.deltaTime / (flushingDuration*rezerveAnimTime));

        // Steps until the target is reached, then snaps exactly to it to remove any overshoot.
        if(moneyHolder.localPosition.y < moneyPositionY) {
            moneyHolder.localPosition += coinRezerveUpFloatingVector * amountOfCoinAnimationToThisFrame;
        }
        else {
            isMoneyBGAnimationUpStarted = false;
            Vector3 holderCurrentPosition = moneyHolder.localPosition;
            holderCurrentPosition.y = moneyPositionY;
            moneyHolder.localPosition = holderCurrentPosition;
        }
    }

    public void StartMoneyBG() {
        // Also sets isEDSAnimationActive, which stops FlushingAnimation from lowering the holder
        // and makes EndCoinAnimation show edsMoneyImage.
        isMoneyBGAnimationUpStarted = true;
        isEDSAnimationActive = true;
    }

    public void FinishMoneyBG() {
        isMoneyBGAnimationDownStarted = true;
    }

    /// <summary>
    /// Mirrors MoneyBackgroundUp; isEDSAnimationActive is cleared only at the bottom, after which
    /// the flush may move the holder again.
    /// </summary>
    void MoneyBackgroundDown() {
        float amountOfCoinAnimationToThisFrame = (coinsRezerveDownY - coinsRezerveDownStartingY) * (Time.deltaTime / (flushingDuration*rezerveAnimTime));
        if(moneyHolder.localPosition.y > moneyStartingPositionY) {
            moneyHolder.localPosition -= coinRezerveUpFloatingVector * amountOfCoinAnimationToThisFrame;
        }
        else {
            Vector3 holderCurrentPosition = moneyHolder.localPosition;
            holderCurrentPosition.y = moneyStartingPositionY;
            moneyHolder.localPosition = holderCurrentPosition;

            isMoneyBGAnimationDownStarted = false;

            isEDSAnimationActive = false;
        }
    }

	/// <summary>
	/// Phases follow the seconds since FlushCoins, with D as flushingDuration: with coins, rise
	/// below 0.2D, coin flight below 0.6D, hold, descent above 0.8D, and cleanup once D is reached.
	/// </summary>
	void FlushingAnimation() {
		if(flushingCoins > 0) {
			float time = Time.time - flushingTime;
			if(time < flushingDuration) {
				if(time < (flushingDuration * rezerveAnimTime)) {
                    // Reserve and holder rise by the same step; checkpointText follows the reserve
                    // at its fixed offset.
                    float amountOfCoinAnimationToThisFrame = (coinsRezerveDownY - coinsRezerveDownStartingY) * (Time.deltaTime / (flushingDuration*rezerveAnimTime));
                    if(coinRezerveDown.localPosition.y < coinsRezerveDownY) {
                        coinRezerveDown.localPosition += coinRezerveUpFloatingVector * amountOfCoinAnimationToThisFrame;
                    }

                    checkpointText.localPosition = coinRezerveDown.localPosition + checkpointTextPositionToCoinsRezerveY * Vector3.up;

                    if(moneyHolder.localPosition.y < moneyPositionY) {
                        moneyHolder.localPosition += coinRezerveUpFloatingVector * amountOfCoinAnimationToThisFrame;
                    }
                }
				else if(time < (flushingDuration * (floatAnimTime+rezerveAnimTime))) {
                    // In the first frames of this phase, while t is below 0.24D, positions snap to
                    // their targets to make up any shortfall from the rise, and setting
                    // coinAnimationStepCount to 1 lets CoinAnimation start the floating reward
                    // text.
                    if(time < (flushingDuration * 1.2f * rezerveAnimTime)) {
                        Vector3 coinReserveCurrentPosition = coinRezerveDown.localPosition;
                        coinReserveCurrentPosition.y = coinsRezerveDownY;
                        coinRezerveDown.localPosition = coinReserveCurrentPosition;

                        checkpointText.localPosition = coinRezerveDown.localPosition + checkpointTextPositionToCoinsRezerveY * Vector3.up;

                        coinReserveCurrentPosition = moneyHolder.localPosition;
                        coinReserveCurrentPosition.y = moneyPositionY;
                        moneyHolder.localPosition = coinReserveCurrentPosition;

                        coinAnimationStepCount = 1;
                    }

                    // Launches are spaced so every coin starts within the first half of the 0.4D
                    // window, and each flight lasts 0.04D. With D=5 and 4 coins the spacing is
                    // 0.25 s and flights take 0.2 s; 0.3 s into the phase, fc = ceil(1.2) = 2
                    // coins are launched.
                    float delay = floatAnimTime * flushingDuration / (flushingCoins*2);
                    float animationDuration = floatAnimTime * flushingDuration * 0.1f;

                    float time2 = time - flushingDuration*rezerveAnimTime;

                    int fc = Mathf.CeilToInt(time2/delay);

                    if(fc > flushingCoins) {
                        fc = flushingCoins;
                    }
                    
                    // Stamps the launch time of the newest coin when the launched count changes.
                    if(previousCoinNumber != fc) {
                        coinTimes[fc-1] = Time.time;
                        previousCoinNumber = fc;
                    }

				    // startingCoinNumber skips coins that have already landed.
				    for(int i = startingCoinNumber; i < fc; i++) {
						float time3 = Time.time - coinTimes[i];
						// Holds only when coinTimes[i] was stamped during this flush; an older or
						// unset stamp falls to the else branch, which keeps the coin moving.
						if(time3 < time) {
                            // Once its flight time has passed, a coin snaps to slot i of the row.
                            if(time3 > animationDuration) {
                                coinList[takenCoinIndices[i]].position = refPositionUp + Vector3.right*horizontalMargin*i;
                                startingCoinNumber = i;
                            }
                            else {
                                Vector3 changeVector = (refPositionUp + Vector3.right*horizontalMargin*i) - coinList[takenCoinIndices[i]].position;
                                // The unit direction is cached once, so each coin travels in a
                                // straight line at one unit per animationDuration instead of being
                                // steered toward its slot every frame.
                                if(coinDistances[i].magnitude < 0.01f) {
                                    coinDistances[i] = changeVector.normalized;
                                }

                                Vector3 shiftVector = coinDistances[i] * (Time.deltaTime/animationDuration);
                                coinList[takenCoinIndices[i]].position += shiftVector;
                            }
						}
                        else {
                            Vector3 changeVector = (refPositionUp + Vector3.right*horizontalMargin*i) - coinList[takenCoinIndices[i]].position;
                            if(coinDistances[i].magnitude < 0.01f) {
                                coinDistances[i] = changeVector.normalized;
                            }

                            Vector3 shiftVector = coinDistances[i] * (Time.deltaTime/animationDuration);
                            coinList[takenCoinIndices[i]].position += shiftVector;
                        }
					}
				}
                else if(time > flushingDuration * (1-rezerveAnimTime)){
                    float amountOfCoinAnimationToThisFrame = (coinsRezerveDownY - coinsRezerveDownStartingY) * (Time.deltaTime / (flushingDuration*rezerveAnimTime));
                    coinRezerveDown.localPosition -= coinRezerveUpFloatingVector * amountOfCoinAnimationToThisFrame;

                    checkpointText.localPosition = coinRezerveDown.localPosition + checkpointTextPositionToCoinsRezerveY * Vector3.up;

                    if(!isEDSAnimationActive) {
                        moneyHolder.localPosition -= coinRezerveUpFloatingVector * amountOfCoinAnimationToThisFrame;
                    }

                    for(int i = 0; i < flushingCoins; i++) {
                        coinList[takenCoinIndices[i]].position -= coinRezerveUpFloatingVector * amountOfCoinAnimationToThisFrame;
                    }
                }
                else {
                    // Between 0.6D and 0.8D the coins are held at their slots.
                    for(int i = 0; i < flushingCoins; i++) {
                        coinList[takenCoinIndices[i]].position = refPositionUp + Vector3.right*horizontalMargin*i;
                    }
                }
			}
			else {
				// Cleanup restores rest positions and hides every coin in coinList, not only the
				// flushed ones.
				isFlushing = false;
				flushingCoins = 0;

                Vector3 coinReserveCurrentPosition = coinRezerveDown.localPosition;
                coinReserveCurrentPosition.y = coinsRezerveDownStartingY;
                coinRezerveDown.localPosition = coinReserveCurrentPosition;

                checkpointText.localPosition = coinRezerveDown.localPosition + checkpointTextPositionToCoinsRezerveY * Vector3.up;

                if(!isEDSAnimationActive) {
                    coinReserveCurrentPosition = moneyHolder.localPosition;
                    coinReserveCurrentPosition.y = moneyStartingPositionY;
                    moneyHolder.localPosition = coinReserveCurrentPosition;
                }

                foreach(Transform coin in coinList) {
                    coin.gameObject.SetActive(false);
                }
			}
		}
        else {
            // With no coins only checkpointText moves, rising in the first 0.2D and falling in the
            // last 0.2D; its travel is the reserve's travel minus half the text offset.
            float time = Time.time - flushingTime;
            
            if(time < flushingDuration) {
                if(time < (flushingDuration * rezerveAnimTime)) {
                    float amountOfCoinAnimationToThisFrame = (coinsRezerveDownY - checkpointTextPositionToCoinsRezerveY*0.5f - coinsRezerveDownStartingY) * (Time.deltaTime / (flushingDuration*rezerveAnimTime));
                        checkpointText.localPosition += coinRezerveUpFloatingVector * amountOfCoinAnimationToThisFrame;
                }
                else if(time > flushingDuration * (1-rezerveAnimTime)){
                    float amountOfCoinAnimationToThisFrame = (coinsRezerveDownY - checkpointTextPositionToCoinsRezerveY*0.5f - coinsRezerveDownStartingY) * (Time.deltaTime / (flushingDuration*rezerveAnimTime));
                    checkpointText.localPosition -= coinRezerveUpFloatingVector * amountOfCoinAnimationToThisFrame;
                }
            }
            else {
                isFlushing = false;
                // Reattaches the text to the reserve, cancelling any drift from the per-frame
                // steps.
                checkpointText.localPosition = coinRezerveDown.localPosition + checkpointTextPositionToCoinsRezerveY * Vector3.up;
            }
        }
	}

    void StartCoinAnimation() {
        // Credits every flushed reward at once, before any of it is shown;
        // ReadMoneyFromPlayerPrefs then counts the display up.
        for(int i = 0; i < flushingCoins; i++) {
            money.AddMoney(passengerReward[i]);
        }

        moneyIcon.SetActive(true);
        moneyIcon.renderer.material = glowingMoney;
        moneyIcon.transform.localScale = startingMoneyIconScale;

        isCoinAnimationStarted = true;
        // A step count of 0 keeps the floating text still until FlushingAnimation reaches the coin
        // phase.
        coinAnimationStepCount = 0;

        floatingMoney.SetActive(true);
        floatingMoney.guiText.material.color = Color.yellow;
        // The floating text opens with the first reward.
        floatingMoneyText = "+ " + passengerReward[0].ToString();
        floatingMoney.guiText.text = floatingMoneyText;

        edsMoneyImage.SetActive(false);

        lastMoneyAnimStarted = Time.time;
    }

    void CoinAnimation() {
        float time = Time.time - lastMoneyAnimStarted;

        // After the flush only the current pulse is finished, and then the icon is hidden.
        if(!isFlushing) {
            // One pulse lasts moneyFrequency (0.5 s): the x and z scale grow by the starting scale
            // per second for 0.25 s, reaching 1.25 times, then shrink back.
            if(time < (0.5f*moneyFrequency)) {
                moneyIcon.transform.localScale += Time.deltaTime * (Vector3.right*startingMoneyIconScale.x + Vector3.forward*startingMoneyIconScale.z);
            }
            else if (time < moneyFrequency) {
                moneyIcon.transform.localScale -= Time.deltaTime * (Vector3.right*startingMoneyIconScale.x + Vector3.forward*startingMoneyIconScale.z);
            }
            else {
                EndCoinAnimation();
            }
        }
        else {
            // Runs once FlushingAnimation sets the step to 1 and stops after flushingCoins steps.
            if(coinAnimationStepCount > 0 && coinAnimationStepCount < (flushingCoins+1)) {
                
                // The drift speed is the coin count over the middle 0.6D of the flush; 4 coins
                // with D=5 give 4/3, so the text falls about 0.13 per second.
                float coinShiftSpeed = flushingCoins / (flushingDuration - (2*flushingDuration*rezerveAnimTime));

                if(floatingMoney.transform.position.y > -0.1f) {
                    floatingMoney.transform.position -= Vector3.up * (0.1f * Time.deltaTime * coinShiftSpeed);
                }
                else {
                    // Below -0.1 the text restarts from its start position with the next reward
                    // label, and the step advances.
                    floatingMoney.transform.position = startingFloatingMoneyPosition;
                    floatingMoney.guiText.text = "+ " + passengerReward[coinAnimationStepCount-1].ToString();
                    coinAnimationStepCount++;

                    if(coinAnimationStepCount == flushingCoins) {
                        floatingMoney.SetActive(false);
                    }
                }
            }

            // During the flush the pulse repeats, restarting its timer every moneyFrequency.
            if(flushingCoins > 0) {
                if(time < (0.5f*moneyFrequency)) {
                    moneyIcon.transform.localScale += Time.deltaTime * (Vector3.right*startingMoneyIconScale.x + Vector3.forward*startingMoneyIconScale.z);
                }
                else if (time < moneyFrequency) {
                    moneyIcon.transform.localScale -= Time.deltaTime * (Vector3.right*startingMoneyIconScale.x + Vector3.forward*startingMoneyIconScale.z);
                }
                else {
                    lastMoneyAnimStarted = Time.time;
                    moneyIcon.transform.localScale = startingMoneyIconScale;
                }
            }
        }
    }

    void OnDisable() {
        // Only the copied slot-1 material is destroyed; slot 0 is coinsBack[0]'s shared asset.
        Destroy(createdMaterial);
    }

    /// <summary>
    /// Returns the icon and floating text to the rest state set in Start, and shows edsMoneyImage
    /// while the money background is up.
    /// </summary>
    void EndCoinAnimation() {
        moneyIcon.renderer.material = normalMoney;

        moneyIcon.transform.localScale = startingMoneyIconScale;

        Vector3 dummyFloatPos = startingFloatingMoneyPosition;
        dummyFloatPos.y = -0.1f;
        floatingMoney.transform.position = dummyFloatPos;

        floatingMoney.SetActive(false);
        moneyIcon.SetActive(false);

        if(isEDSAnimationActive) {
            edsMoneyImage.SetActive(true);
        }

        isCoinAnimationStarted = false;
    }
}
