/*
 * Supplies board elements one per getElement call, usually a semi-random candy prefab and now and
 * then the next tool prefab in array order. Awake must run first to build both randomizers and to
 * reset the shared tally of finished tools.
 */
using EduUtils.GameUtil;

[System.Serializable]
public class BrarilinCandyGenerator : ICandyGenerator 
{
    private const int toGiveBeforeTool = 5;

	public CrushCandyElement[] candiePrefabs;
    public CrushCandyElement[] toolPrefabs;

    public int given = 0;
    public int toolsGiven = 0;

    private Randomizer candyRandom;
    private int giveToolAfterNumber = 0;

    public void Awake()
    {
        BrarilinCrushElement.bottomedOutTools = 0;

        candyRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(1, candiePrefabs.Length, true);

        Randomizer rnd = new Randomizer(31, 61, false);
        // The tool interval comes from a Randomizer built with bounds 31 and 61, then lowered by
        // one.
        giveToolAfterNumber = (int)rnd.getRandom(false) - 1;
    }

	public override CrushCandyElement getElement()
	{
        // With giveToolAfterNumber 44, tools come when given is 44, 88 and so on. The given > 40
        // test also rules out given 0, which passes any modulo check.
        if (given % giveToolAfterNumber == 0 && given > 40 && toolsGiven < toolPrefabs.Length)
        {
            toolsGiven++;
            given++;
            // toolsGiven was just incremented, so the tools come out in their array order.
            return toolPrefabs[toolsGiven - 1];
        }

		given++;
        // The randomizer's 1-based draw is shifted to a 0-based prefab index.
        return candiePrefabs[candyRandom.getRandom(false) - 1];
	}

   
	
}
