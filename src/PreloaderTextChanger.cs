/*
 * Picks one loading message at random from a list chosen by the selected language.
 */
using UnityEngine;

public class PreloaderTextChanger : MonoBehaviour
{
	public GUIText preLoaderText;
	private string[] textVariations;

	void Awake ()
	{
		// The Turkish list has eight messages and every other language gets four English messages,
		// so the array length varies.
		if(GameManager.GetSelectedSystemLanguage() == SystemLanguage.Turkish) {
			textVariations = new string[8];
			textVariations[0] = "Dolmuş Hazırlanıyor...";
			textVariations[1] = "Tekerlere Hava Basılıyor...";
			textVariations[2] = "Yağ Kontrolü Yapılıyor...";
			textVariations[3] = "Motor Aragaz Ses Tonu Kontrol Ediliyor...";
			textVariations[4] = "Radyo Çalışıyor";
			textVariations[5] = "Roketler Parlatılıyor...";
			textVariations[6] = "NOS Dolduruluyor";
			textVariations[7] = "Dolmuş ve Roketin Son Testleri Yapılıyor...";
		}
		else {
			textVariations = new string[4];
			textVariations[0] = "Dolmus is Preparing!";
			textVariations[1] = "Jetpacks are fueling!";
			textVariations[2] = "Turn on!";
			textVariations[3] = "Crash and Crush!";
		}
		
		// The integer overload of Random.Range excludes its maximum, so the result lies between 0
		// and Length minus 1; with four messages it is 0 to 3.
		preLoaderText.text = textVariations[Random.Range(0, textVariations.Length)];
	}
}
