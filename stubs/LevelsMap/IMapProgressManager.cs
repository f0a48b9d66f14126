// Stand-in for IMapProgressManager (the levels-map asset's progress store interface), written from the game's implementations.
public interface IMapProgressManager
{
	int LoadLevelStarsCount(int level);
	void SaveLevelStarsCount(int level, int starsCount);
	void ClearLevelProgress(int level);
}
