/*
 * Holds state for level 2: references to two borders, a gap seal, the pad with its two movement
 * zones and the current layout, plus a counter and flags for each stage of moving the ball and pad
 * to the second part.
 */
using UnityEngine;

public class Level2ActionControl : MonoBehaviour {

	private GameObject m_border1ToSecondPartOfTheLevel;

	private GameObject m_border3ToSecondPartOfTheLevel;

	public GameObject m_sealGapObject;

	private int m_borderToSecondPartOfTheLevelTranslateCounter = 0;

	private GameObject m_pad;
	private GameObject m_padMovementZone;
	private GameObject m_padMovementZone2;

	public GameObject m_currentLevelLayout;
	
	private bool m_openingBorderToSecondPartOfTheLevel;
	private bool m_translatingPadToSecondPartOfTheLevel;
	private bool m_ballAtTheSecondPartOfTheLevel;
	private bool m_borderToSecondPartOfTheLevelOpened;
	private bool m_initedOpeningBorderToSecondPartOfTheLevel;

}
