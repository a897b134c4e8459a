/// <summary>
/// The driver indices GameManager.getSelectedDriver() returns, by name.
/// </summary>
public static class Drivers {
	public const int DEFAULT = 0;
	public const int MURAT = 1;
	public const int CENGIZ = 2;
	public const int ALI = 3;
}
