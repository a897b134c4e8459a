/*
 * Shows the player's money in a GUIText and keeps the stored value in step with PlayerManager.
 * Start seeds the value from PlayerPrefs; each frame Update adopts PlayerManager's value if it
 * differs and, while the game is not paused, steps the shown number toward it. AddMoney and
 * RemoveMoney change the value and write it to both PlayerManager and PlayerPrefs, and the value
 * is also saved when the app pauses.
 */
using UnityEngine;

public class ReadMoneyFromPlayerPrefs : MonoBehaviour {
	private const string moneyString = "Money";
	private int money;

    private bool isMoneyChanged;

    /// <summary>
    /// Per-frame display steps: counting up moves 71 at a time, counting down moves 2.
    /// </summary>
    private int increasingMoneyStep = 71;
    private int decreasingMoneyStep = 2;

	void Start () {
		money = PlayerPrefs.GetInt (moneyString);

		guiText.text = money.ToString();
	}
	
	void Update () {
        if(money != PlayerManager.GetMoney()) {
            money = PlayerManager.GetMoney();

            isMoneyChanged = true;
        }

        // A Time.timeScale of 0.01 or below freezes the count.
        if(isMoneyChanged && Time.timeScale > 0.01f) {
            UpdateMoneyText();
        }
	}

    void UpdateMoneyText() {
        // Only numbers are ever written to guiText.text, which int.Parse relies on.
        int displayedMoney = int.Parse(guiText.text);

        // With 100 shown and money at 250, successive frames show 171, 242 and then 250, since the
        // next step would reach the target.
        if(displayedMoney < money) {
            if((displayedMoney + increasingMoneyStep) >= money) {
                guiText.text = money.ToString();
                isMoneyChanged = false;
            }
            else {
                guiText.text = (displayedMoney + increasingMoneyStep).ToString();
            }
        }
        else if(Mathf.Abs(displayedMoney - money) < 10000) {
            if((displayedMoney - decreasingMoneyStep) <= money) {
                guiText.text = money.ToString();
                isMoneyChanged = false;
            }
            else {
                guiText.text = (displayedMoney - decreasingMoneyStep).ToString();
            }
        }
        else {
            guiText.text = money.ToString();
            isMoneyChanged = false;
        }
    }

	public void RemoveMoney(int amount) {
		this.money -= amount;
        isMoneyChanged = true;

        PlayerManager.SetMoney(money);
		PlayerPrefs.SetInt (moneyString, this.money);
	}

    void OnApplicationPause(bool pause) {
       if(pause) {
            PlayerPrefs.SetInt(moneyString, this.money);
        }
    }

    public int GetMoney() {
        return money;
    }

    public void AddMoney(int amount) {
        this.money += amount;
        isMoneyChanged = true;

        PlayerManager.SetMoney(money);
        PlayerPrefs.SetInt(moneyString, this.money);
    }
}
