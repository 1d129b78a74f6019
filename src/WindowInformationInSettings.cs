/*
 * Tooltip panel that follows the mouse 20 units to its right each frame and resizes its height to
 * fit the number of lines in its message.
 */
using TMPro;
using UnityEngine;

public class WindowInformationInSettings : MonoBehaviour
{
    private const float PADDING_SUM = 20f;
    private const float OFFSET_FOR_HEIGHT_PER_LINE = 26.5f;
    private const float OFFSET_FOR_WINDOW_POSITION_X = 20f;

    [Header("Information text")]
    [SerializeField]
    TextMeshProUGUI information;


    [Header("Panel rect transform")]
    [SerializeField]
    RectTransform panel_rect_transform;


    void Start()
    {
        transform.position = new Vector3(Input.mousePosition.x + OFFSET_FOR_WINDOW_POSITION_X, Input.mousePosition.y, Input.mousePosition.z);
    }


    void Update()
    {
        transform.position = new Vector3(Input.mousePosition.x + OFFSET_FOR_WINDOW_POSITION_X, Input.mousePosition.y, Input.mousePosition.z);
    }
    

    public void SetInformation(string message)
    {
        information.text = message;
        // Forces text layout now, so that lineCount reflects the new message within the same
        // frame.
        information.ForceMeshUpdate();

        // Height is 20 plus 26.5 per line; for example, 3 lines give 99.5.
        panel_rect_transform.sizeDelta = new Vector2(panel_rect_transform.sizeDelta.x, PADDING_SUM + information.textInfo.lineCount * OFFSET_FOR_HEIGHT_PER_LINE);
    }
}
