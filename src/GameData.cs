/// <summary>
/// The player's data, read from PlayerPrefs on creation and saved by its parts on each change.
/// </summary>
public class GameData
{
	public AssetsData AssetsData { get; private set; }
	public SetData SetData { get; private set; }
	public GiftData GiftData { get; private set; }
	public ApplicationData ApplicationData { get; private set; }
	public LevelData LevelData { get; private set; }

	public GameData(AllCustomizationItems pItems)
	{
		AssetsData = new AssetsData(pItems);
		SetData = new SetData(AssetsData);
		GiftData = new GiftData(AssetsData);
		ApplicationData = new ApplicationData();
		LevelData = new LevelData();
	}
}
