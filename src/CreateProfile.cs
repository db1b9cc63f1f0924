using UnityEngine;

/// <summary>
/// Horizontal pager of the world cards on the main menu. The cards sit one page apart; a drag
/// moves the content while MainMenuManager allows swiping, a swipe of more than 7 moves one page,
/// and the content lerps to lerpPage.
/// </summary>
public class CreateProfile : MonoBehaviour
{
    public static CreateProfile instance;

    public GameObject[] profiles;
    public float wide;
    public float spaceBetweenProfileImages;
    public float lerpSpeed = 5f;

    public float lerpTimer;
    public float lerpPage;
    public int pageCount;
    public string side;
    public float dragAmount;

    private bool dragging;
    private float dragStartX;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        for (int i = 0; i < profiles.Length; i++)
        {
            profiles[i].transform.localPosition = new Vector2((wide + spaceBetweenProfileImages) * i, 0);
        }
        pageCount = 1;
        lerpPage = 0;
        lerpTimer = 0;
    }

    void Update()
    {
        if (MainMenuManager.instance.canSwipe)
        {
            if (Input.GetMouseButtonDown(0))
            {
                dragging = true;
                dragStartX = Input.mousePosition.x;
                dragAmount = 0;
            }
            if (dragging && Input.touchCount > 0)
            {
                dragAmount = Input.mousePosition.x - dragStartX;
                transform.localPosition = new Vector2(-lerpPage + dragAmount, transform.localPosition.y);
            }
        }
        if (dragging && Input.GetMouseButtonUp(0))
        {
            dragging = false;
            // Dragging left shows the next world, dragging right the previous one.
            if (dragAmount < -7 && pageCount < profiles.Length)
            {
                pageCount++;
                side = "right";
            }
            else if (dragAmount > 7 && pageCount > 1)
            {
                pageCount--;
                side = "left";
            }
            lerpPage = (wide + spaceBetweenProfileImages) * (pageCount - 1);
            lerpTimer = 0;
            dragAmount = 0;
        }
        if (!dragging)
        {
            lerpTimer += Time.deltaTime;
            transform.localPosition = new Vector2(Mathf.Lerp(transform.localPosition.x, -lerpPage, lerpTimer * lerpSpeed), transform.localPosition.y);
        }
    }
}
