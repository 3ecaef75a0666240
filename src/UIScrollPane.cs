using UnityEngine;
using System.Collections;


[System.Serializable]
public class UIScrollPane : MonoBehaviour
{
    [System.Serializable]
    public enum Type { Smooth, Incremental };
    [System.Serializable]
    public enum Axis { Horizontal, Vertical };
    
    private Type type = Type.Smooth;
    private Axis axis = Axis.Horizontal;
    
    
    private Camera cam;
    
    private bool dragging;
    private Vector2 mousePositionStart;
    private Vector2 mousePositionPrevious;
    private bool scrolled = false; //signifies wether player has dragged window since last mouse down
    
    private Vector2  speed;
    private Vector2  startPosition;
    private UIScrollPane parentPane;
    private UIScrollPane [] childPanes;
    private Vector2 maxFlickSpeed;
    private Vector2 speedLerped;
    private Vector2  endPosition; //only used by Smooth
    private float mouseTime = 0; //time as the mouse has been held down; used to determine wether player wants to advance to the next/previous page; only used by Incremental
    
    private GameObject [] children; //only used by Incremental 
    private float spacing;
    private int spacesInView;
    
    private bool loop = false;  //applies to Incremental
    private int childIndex;
    
    private GameObject arrowUp;
    private GameObject arrowDown;
    
    public static float GetDragDelay()
    {
        return 0.25f; //delay in seconds to determine wether user will target children or scroll window
    }
    
    private Vector2 size;
    public virtual void InitSmooth(Camera cmr, Axis scrollAxis, Vector2 windowSize, Vector2 contentSize)
    {
        type = Type.Smooth;
        cam = cmr;
        
        axis = scrollAxis;
        
        // Flick speed is capped per frame at 15% of the window size; e.g. a 10 by 6 window caps at
        // 1.5 by 0.9 units per frame.
        maxFlickSpeed = windowSize * 0.15f;
        
        startPosition = new Vector2(transform.position.x, transform.position.y);
        // Content scrolls left on x and up on y, so the far edge is start minus the overflow on x
        // and start plus the overflow on y; e.g. window 10 wide, content 25 wide gives end x =
        // start x - 15.
        endPosition = new Vector2(startPosition.x - contentSize.x + windowSize.x, startPosition.y + contentSize.y - windowSize.y);
        
        // Content smaller than the window would invert the range, so the end is pinned to the
        // start and the pane cannot move.
        if(endPosition.x > startPosition.x)
            endPosition.x = startPosition.x;
            
        if(endPosition.y < startPosition.y)
            endPosition.y = startPosition.y;
            
        size = windowSize;
            
        OnInit();
    }
    
    public virtual void InitIncremental(Camera cmr, Axis scrollAxis, int visibleSpaces, GameObject[] childObjects)
    {
        // With no children there is nothing to snap to; the pane stays uninitialised and cam stays
        // null, so Update does nothing.
        if(childObjects == null || childObjects.Length == 0) return;
        
        type = Type.Incremental;
        cam = cmr;
        
        axis = scrollAxis;
        
        spacesInView = visibleSpaces;
        children = childObjects;
        
        // loop is never set true in this class, so this branch only runs if a subclass changes it.
        if(loop)
            spacesInView = 1; //do not load more than 1 space in view if scroll page is looped (prevents camera stuck in one place)
        
        startPosition = new Vector2(children[0].transform.position.x, children[0].transform.position.y);
        
        // Spacing is taken from the first two children only, so children are assumed evenly
        // spaced; with one child spacing stays 0 and the flick cap becomes zero.
        if(children.Length > 1)
            spacing = Vector3.Distance(children[0].transform.position, children[1].transform.position);
        
        if(axis == Axis.Horizontal)
            maxFlickSpeed.x = spacing;
        else if(axis == Axis.Vertical)
            maxFlickSpeed.y = spacing;
        
        // Cap is 15% of one page; e.g. spacing 4 gives 0.6 units per frame.
        this.maxFlickSpeed *= 0.15f;
            
        this.OnInit();
    }
    
    public virtual void Update()
    {
        // Paused game: no drag tracking or scrolling, so momentum freezes rather than being lost.
        if(Time.timeScale == 0)
            return;
        
        if(cam == null) return;
        if (!SingleTouch.Instance().GetInputEnabled()) return;
        
        this.Drag();
        this.ScrollSmooth();
        this.ScrollIncremental();
        
        // Arrows show only once the pane is more than 5% of the window height away from that edge,
        // so they do not flicker at the rest position.
        if(axis == Axis.Vertical && type == Type.Smooth)
        {
            bool active;
            
            if(arrowUp)
            {
                active = this.transform.position.y > startPosition.y + size.y * 0.05f;
                if(arrowUp.activeSelf != active) arrowUp.SetActive( active ); 
            }
            
            if(arrowDown)
            {
                active = this.transform.position.y < endPosition.y - size.y * 0.05f;
                if(arrowDown.activeSelf != active) arrowDown.SetActive( active ); 
            }
        }
    }
    
    /// <summary>
    /// Any press stops momentum at once and restarts the page-flick timer.
    /// </summary>
    public virtual void OnMouseDown()
    {
        if(cam == null) return;
        dragging = true;
        mousePositionStart = Input.mousePosition;
        mousePositionPrevious = mousePositionStart;
        speed = Vector2.zero; //when mouse is pressed, stop the scroll pane
        speedLerped = speed;
        
        mouseTime = 0;
        
        // Presses propagate up so the parent pane also starts tracking; whichever pane passes the
        // threshold first cancels the others in Drag.
        if(parentPane)
            parentPane.OnMouseDown();
    }
    
    private void OnInit()
    {
        speed = Vector2.zero;
        speedLerped = speed;
        
        if(transform.parent)
            parentPane = transform.parent.GetComponent<UIScrollPane>();
            
        
        UIScrollPane [] panes = this.transform.GetComponentsInChildren<UIScrollPane>();
        // GetComponentsInChildren includes this pane itself, so the array is one shorter and self
        // is skipped below.
        childPanes = new UIScrollPane[panes.Length-1];
        
        int index = 0;
        for (int i = 0; i < panes.Length; i++) 
        {
            var pane = panes[i];
            if (pane == this)
            {
                continue;
            }
            
            childPanes[index] = pane;
            index++;
        }
            
        // Arrows come from a scene object looked up by name; Find on the children returns null if
        // "Above" or "Below" is missing, and .gameObject would then throw.
        if(axis == Axis.Vertical && type == Type.Smooth)
        {
            GameObject go = GameObject.Find("ScrollPaneAccessories");
            if(go)
            {
                
                arrowUp = go.transform.Find("Above").gameObject;
                arrowDown = go.transform.Find("Below").gameObject;
                    
                // Content starts at the top, so the up arrow starts hidden.
                arrowUp.SetActive(false);
            }
                    
        }
        
        OnReset();
    }
    
    public virtual void OnReset()
    {
        UIButton[] btns = GetComponentsInChildren<UIButton>();
        
        for (int i = 0; i < btns.Length; i++) {
            btns[i].SetInsideScrollPane(true);
        }
    }
    
    
   
    
    private void CancelDrag()
    {
        speed = Vector2.zero; //stop dragging
        speedLerped = speed;
        
        dragging = false;
        scrolled = false;
    }
        
    /// <summary>
    /// Called every frame from Update; tracks the pointer while pressed and ends the drag on
    /// release or when a second touch appears.
    /// </summary>
    private void Drag()
    {
        if(!dragging) return;

        if(Input.touchCount > 1 || !Input.GetMouseButton(0)) //break if user releases either mouse or touch
        {
            OnDragEnd();
            return;
        }
        if(dragging)
        {
            Vector2 mousePosition = Input.mousePosition;
            
            Vector3 curPos = cam.ScreenToWorldPoint (mousePosition);
            Vector3 prevPos = cam.ScreenToWorldPoint (mousePositionPrevious);
            
            // Speed is the world-space movement since last frame, so the pane follows the finger
            // one to one.
            speed = curPos - prevPos;
            
            // Perspective cameras scale the delta by the camera's distance; the 1536 divisor is
            // tied to the 768px width noted here.
            if (!cam.orthographic)
                speed *= Mathf.Abs(cam.transform.localPosition.z) / 1536f; //using 768px width for calculation
            
            // Smoothed speed is what a flick keeps on release, so a single jittery last frame does
            // not set the throw speed.
            speedLerped = new Vector2 (Mathf.Lerp (speedLerped.x, speed.x, Time.deltaTime * 20), Mathf.Lerp (speedLerped.y, speed.y, Time.deltaTime * 20));
            
            //lock the axis that is not scrolled
            
            if(axis == Axis.Horizontal)
                speed.y = 0;
            else if(axis == Axis.Vertical)
                speed.x = 0;
                
            // Until the finger passes the threshold the pane does not move, so taps on buttons
            // inside do not shift the content.
            if(!scrolled)
            {
                speed = Vector2.zero; //stop dragging
                speedLerped = speed;
                
                float distance = 0;
                
                if(axis == Axis.Horizontal)
                    distance = Vector2.Distance(new Vector2(mousePositionPrevious.x, 0), new Vector2(mousePositionStart.x, 0));
                else
                    distance = Vector2.Distance(new Vector2(mousePositionPrevious.y, 0), new Vector2(mousePositionStart.y, 0));
                
                float minDistance = 0;          
                              
                // Threshold is 1/64 of the shorter screen side; e.g. 768 pixels gives 12 pixels.
                if(Screen.width >= Screen.height)
                    minDistance = float.Parse(Screen.height.ToString()) * (256.0f / 16384.0f); //threshold small enough to be tolerable for a specific level of pressure applied (this value was determined through tests)
                else
                    minDistance = float.Parse(Screen.width.ToString()) * (256.0f / 16384.0f); //threshold small enough to be tolerable for a specific level of pressure applied (this value was determined through tests)
                
                
                if(distance > minDistance) //if player moves finger further than the threshold, it means they have the intention of scrolling, not selecting a button
                {
                    scrolled = true; //user has scrolled; therefore cannot trigger audio from this point until mouse button has been released
                    
                    // Once scrolling starts, buttons get OnMouseUp so the press that began the
                    // drag does not trigger them.
                    gameObject.BroadcastMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver); //cancel all buttons in window
                    
                    if(parentPane)
                        parentPane.CancelDrag(); //cancel all other scroll panes
                    
                    for (int i = 0; i < childPanes.Length; i++) 
                    {
                        var pane = childPanes[i];
                        if (pane != null)
                            pane.CancelDrag();
                    }
                }
            }
            
            
            mousePositionPrevious = mousePosition;
               
            mouseTime +=  Time.deltaTime;
        }
    }
    
    /// <summary>
    /// Called on release. Smooth keeps the smoothed speed as momentum; Incremental picks the page
    /// to settle on.
    /// </summary>
    void OnDragEnd()
    {
        if(type == Type.Smooth)
        {
            if(scrolled)
                speed = speedLerped; //window was scrolled, therefore speed is retained
            else
                speed = Vector2.zero; //window was not scrolled
        }
        else if(type == Type.Incremental)
        {
            // A slow drag settles on the nearest page; a quick flick moves exactly one page in the
            // flick direction.
            if(mouseTime > GetDragDelay())
            {
                //if window was scrolled, go to whichever page was closest to start position
                SetChildIndex(GetIndexOfClosestChildToStartPosition());
                
                if(scrolled)
                    speed = speedLerped; //window was scrolled, therefore speed is retained
                else
                    speed = Vector2.zero; //window was not scrolled
                    
            }
            else if(scrolled)
            {
                //if window was flicked quickly, determine direction from start point to finish point and go to next/prev child in that direction
                
                int value = 1;
                
                // Dragging right (x grows) steps back a page; on the vertical axis dragging down
                // (y shrinks) steps back. No movement keeps the forward default.
                if (axis == Axis.Horizontal)
                {
                    if(mousePositionStart.x != mousePositionPrevious.x)
                    {
                        if(mousePositionPrevious.x > mousePositionStart.x)
                            value = -1;
                    }
                }
                else if (axis == Axis.Vertical)
                {
                    if(mousePositionStart.y != mousePositionPrevious.y)
                    {
                        if(mousePositionPrevious.y < mousePositionStart.y)
                            value = -1;
                    }
                }
            
                ModifyChildIndex(value);
            }
        }
        
        //at this point speed may be zero if value was incremental; if not, speed may need to be reduced to not go over max
        Vector2 speedAbs = new Vector2 (Mathf.Abs(speed.x), Mathf.Abs(speed.y));

        // Scaling by cap over magnitude keeps the sign; e.g. speed -2 with cap 0.6 becomes -0.6.
        if(speedAbs.x > maxFlickSpeed.x)
            speed.x = speed.x * (maxFlickSpeed.x/speedAbs.x);
            
        if(speedAbs.y > maxFlickSpeed.y)
            speed.y = speed.y * (maxFlickSpeed.y/speedAbs.y);

        
        //lock the axis that is not scrolled
        if(axis == Axis.Horizontal)
            speed.y = 0;
        else if(axis == Axis.Vertical)
            speed.x = 0;
            
            
        dragging = false;
        scrolled = false;
    }
    
    /// <summary>
    /// Moves this transform by speed each frame. Past an edge, speed is halved while dragging
    /// (rubber band) and springs back otherwise; inside the range momentum decays.
    /// </summary>
    private void ScrollSmooth()
    {
        if(type != Type.Smooth) return;
         
        float springAmount = 8.5f;
        float clampAmount = 0.5f;
        float speedAmount = 2f;
        
        Vector3 pos;
        float springTo;
        
        pos = this.transform.position + new Vector3(speed.x, speed.y, 0);
        
        if(axis == Axis.Horizontal)
        {
            if(pos.x > startPosition.x) //if the window is too far to the right
            {
                if(dragging)
                {
                    if(speed.x > 0) speed.x = speed.x * 0.5f;
                }
                else
                {
                    springTo = startPosition.x - pos.x;
                    
                    if(speed.x > 0)
                        speed.x = Mathf.Lerp(speed.x, springTo * Time.deltaTime * springAmount, Time.deltaTime * springAmount);
                    else
                        speed.x = springTo * Time.deltaTime * springAmount;
                
                    // Once the spring is within clampAmount of the edge the pane snaps onto it and
                    // stops, so the spring does not creep forever.
                    if(pos.x + speed.x < startPosition.x + clampAmount)
                    {
                        this.transform.position = new Vector3(startPosition.x, this.transform.position.y, this.transform.position.z);
                        speed.x = 0;
                    }
                }
            }
            else if(pos.x < endPosition.x) //if the window is too far to the left
            {
                if(dragging)
                {
                    if(speed.x < 0) speed.x = speed.x * 0.5f;
                }
                else
                {
                    springTo = endPosition.x - pos.x;
                    
                    if(speed.x < 0)
                        speed.x = Mathf.Lerp(speed.x, springTo * Time.deltaTime * springAmount, Time.deltaTime * springAmount);
                    else
                        speed.x = springTo * Time.deltaTime * springAmount;
                        
                    if(pos.x + speed.x > endPosition.x - clampAmount)
                    {
                        this.transform.position = new Vector3(endPosition.x, this.transform.position.y, this.transform.position.z);
                        speed.x = 0;
                    }
                }
            }
            else if(!dragging)
            {
                speed.x = Mathf.Lerp(speed.x, 0, Time.deltaTime*speedAmount);
            
                // Momentum below clampAmount per frame is cut to zero so the pane comes to rest.
                if(Mathf.Abs(speed.x) <= clampAmount)
                    speed.x = 0;
            }
        }
        
        if(axis == Axis.Vertical)
        {
            // Vertical content moves up to scroll, so start is the lowest allowed y and end the
            // highest.
            if(pos.y < startPosition.y) //if the window is too far above
            {
                if(dragging)
                {
                    if(speed.y < 0) speed.y = speed.y * 0.5f;
                }
                else
                {
                    springTo = startPosition.y - pos.y;
                    
                    if(speed.y < 0)
                        speed.y = Mathf.Lerp(speed.y, springTo * Time.deltaTime * springAmount, Time.deltaTime * springAmount);
                    else
                        speed.y = springTo * Time.deltaTime * springAmount;
                
                    if(pos.y + speed.y > startPosition.y - clampAmount)
                    {
                        this.transform.position = new Vector3(this.transform.position.x, startPosition.y, this.transform.position.z);
                        speed.y = 0;
                    }
                }
            }
            else if(pos.y > endPosition.y) //if the window is too far below
            {
                if(dragging)
                {
                    if(speed.y > 0) speed.y = speed.y * 0.5f;
                }
                else
                {
                    springTo = endPosition.y - pos.y;
                    
                    if(speed.y > 0)
                        speed.y = Mathf.Lerp(speed.y, springTo * Time.deltaTime * springAmount, Time.deltaTime * springAmount);       
                    else
                        speed.y = springTo * Time.deltaTime * springAmount;     
                
                    if(pos.y + speed.y < endPosition.y + clampAmount)
                    {
                        this.transform.position = new Vector3(this.transform.position.x, endPosition.y, this.transform.position.z);
                        speed.y = 0;
                    }
                }
            }
            else if(!dragging)
            {
                speed.y = Mathf.Lerp(speed.y, 0, Time.deltaTime*speedAmount);
            
                if(Mathf.Abs(speed.y) <= clampAmount)
                    speed.y = 0;
            }
        }
        
        this.transform.position = this.transform.position + new Vector3(speed.x, speed.y, 0);
    }
    
    //if pane uses incremental scrolling, window sits on a spot until it is interacted with;
    //once player lifts finger, window will determine which spot is closest to starting position and
    //move to that
    
    private void ScrollIncremental()
    {
        if(type != Type.Incremental) return;
        
        float springAmount = 8.5f;
        float clampAmount = 0.5f;
        
        Vector3 pos;
        float distance;    
        
        if(axis == Axis.Horizontal)
        {
            
            //if user is dragging, window can scroll at whatever speed the user has determined, as long as it will not go
            //too far over the edges of the window (halve speed past the edges)
            if(dragging)
            {
                if(!loop)
                {
                    if(speed.x >= 0)
                    {
                        pos = children[0].transform.position + new Vector3(speed.x, speed.y, 0);
                        
                        if(pos.x > startPosition.x)
                            speed.x = speed.x * 0.5f;
                    }
                    else if(speed.x <= 0)
                    {
                        pos = children[children.Length - 1].transform.position + new Vector3(speed.x, speed.y, 0);
                        
                        // The last allowed stop leaves spacesInView children visible, so the last
                        // child may sit spacesInView-1 spacings past the start.
                        if(pos.x < startPosition.x + (spacing * float.Parse((spacesInView-1).ToString())))
                            speed.x = speed.x * 0.5f;
                    }
                }
            }
            else
            {
                distance = startPosition.x - children[childIndex].transform.position.x;
                
                if((speed.x > 0 && children[childIndex].transform.position.x > startPosition.x) ||
                   (speed.x < 0 && children[childIndex].transform.position.x < startPosition.x))
                   speed.x = Mathf.Lerp(speed.x, distance * Time.deltaTime * springAmount, Time.deltaTime * springAmount);
                else
                   speed.x = distance * Time.deltaTime * springAmount;
                
                // If the next step would cross the target, speed becomes the remaining distance so
                // the child lands on it without overshooting.
                if(children[childIndex].transform.position.x > startPosition.x)
                    if(children[childIndex].transform.position.x + speed.x < startPosition.x)
                        speed.x = distance;
                        
                if(children[childIndex].transform.position.x < startPosition.x)
                    if(children[childIndex].transform.position.x + speed.x > startPosition.x)
                        speed.x = distance;
                        
                // Within clampAmount the child jumps the remaining distance and speed becomes zero
                // from then on.
                if(Mathf.Abs(distance) < clampAmount)
                    speed.x = distance;            
            }
        }
        
        if(axis == Axis.Vertical)
        {
            
            //if user is dragging, window can scroll at whatever speed the user has determined, as long as it will not go
            //too far over the edges of the window (halve speed past the edges)
            if(dragging)
            {
               if(!loop)
               {
                    if(speed.y < 0)
                    {
                        pos = children[0].transform.position + new Vector3(speed.x, speed.y, 0);
                        
                        if(pos.y < startPosition.y)
                            speed.y = speed.y * 0.5f;
                    }
                    else if(speed.y > 0)
                    {
                        pos = children[children.Length - 1].transform.position + new Vector3(speed.x, speed.y, 0);
                        
                        if(pos.y > startPosition.y - (spacing * float.Parse((spacesInView-1).ToString())))
                            speed.y = speed.y * 0.5f;
                    }
               }
            }
            else
            {
                distance = startPosition.y - children[childIndex].transform.position.y;
                
                if((speed.y > 0 && children[childIndex].transform.position.y > startPosition.y) ||
                   (speed.y < 0 && children[childIndex].transform.position.y < startPosition.y))
                   speed.y = Mathf.Lerp(speed.y, distance * Time.deltaTime * springAmount, Time.deltaTime * springAmount);
                else
                   speed.y = distance * Time.deltaTime * springAmount;
                
                if(children[childIndex].transform.position.y > startPosition.y)
                    if(children[childIndex].transform.position.y + speed.y < startPosition.y)
                        speed.y = distance;
                        
                if(children[childIndex].transform.position.y < startPosition.y)
                    if(children[childIndex].transform.position.y + speed.y > startPosition.y)
                        speed.y = distance;
                        
                if(Mathf.Abs(distance) < clampAmount)
                    speed.y = distance;        
            }
        }
        
        for (int i = 0; i < children.Length; i++) {
            children[i].transform.position = children[i].transform.position + new Vector3( speed.x, speed.y, 0); 
        }
   
   }
   

    // Modifies the index of the current page by the specified direction
    public virtual void ModifyChildIndex(int direction) 
    {
        SetChildIndex(childIndex + direction);
    }
    
    // Sets the index of current page to the specified value
    public virtual void SetChildIndex(int value)
    {
        childIndex = value;
        
        if(childIndex < 0)
            childIndex = 0;
            
        if(childIndex > children.Length - spacesInView)
            childIndex = children.Length - spacesInView;  
    }
    
    // Gets the index of current page
    public virtual int GetChildIndex()
    {
        return childIndex;
    }
    
    // Gets the index of child object closest to start position    
    public virtual int GetIndexOfClosestChildToStartPosition()
    {
        int value = 0;
        float distance = 0;
        float newDistance;
        
        
        // Only indices SetChildIndex would allow are considered, so the result needs no further
        // clamping.
        for (int i = 0; i <= children.Length - spacesInView; i++)
        {
            newDistance = Vector3.Distance(children[i].transform.position, startPosition);
            
            if(i == 0 || distance > newDistance)
            {
                distance = newDistance;
                value = i;
            }        
        }
        
        return value;
    }
    
    public virtual int GetChildrenCount()
    {
        return children.Length;
    }
    
    public virtual GameObject GetChildAtIndex(int index)
    {
        // Negative indices are not checked and would throw.
        if(index < children.Length) //if valid index
            return children[index];
        
        return null;
    }
    
    public virtual int GetIndexOfChild(GameObject child)
    {
        for (int i = 0; i < children.Length; i++)
            if (children[i] == child) return i;
            
        // An unknown child returns 0, the same as the first child.
        return 0;
    }
    
    
    public virtual void ScrollBtnsInDirection(string d)
    {
        // d must parse as an int, e.g. "1" or "-1"; anything else throws.
        ModifyChildIndex(int.Parse(d));
    }
    
    public virtual void DestroyChildren()
    {
        ArrayList toDestroy = new ArrayList();
        
        // Gathered first and destroyed after, so the transform is not changed while it is being
        // enumerated.
        foreach (Transform childTransform in transform)
        {
            toDestroy.Add(childTransform.gameObject);
        }
        
        
        for(int i=0; i < toDestroy.Count; i++)
        {
            Destroy( toDestroy[i] as GameObject);
        }
        
        if(toDestroy.Count > 0)
        {
            toDestroy = new ArrayList();
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    
    }
   
   
   
   
}
