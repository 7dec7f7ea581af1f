/*
 * Turns a left mouse release into a click when the release point falls inside this object's 2D
 * collider, as seen through a camera chosen by the collider's layer. Releases within a set delay
 * after enabling are ignored. While this button or any linked button is busy, a click is refused
 * with a sound. A hit sends an analytics event, raises onClick, then runs the overridable OnClick.
 */
using System.Collections.Generic;

using UnityEngine;

public class Button : MonoBehaviour {
    [SerializeField]
    private Collider2D _hit;

    [SerializeField]
    private float _clickableDelay;
    /// <summary>
    /// Set on each enable; Update measures the clickable delay from this time.
    /// </summary>
    private float _activateTime;
    [SerializeField]
    private List<Button> _buttonsThatDisablesThisButton;

    public delegate void ButtonEvent();
    public event ButtonEvent onClick;

    /// <summary>
    /// While true, this button and every button that lists it as a disabler refuse clicks.
    /// </summary>
    protected bool busy;

    [SerializeField]
    protected string trackingId = "test";

    public virtual void Awake() {}

    public virtual void Start() {}

    public float GetHitWidth() {
        return _hit.bounds.size.x;
    }

    public virtual void OnEnable() {
        _activateTime = Time.timeSinceLevelLoad;
    }

    public virtual void Update() {
        if(Input.GetMouseButtonUp(0)) {
            float timePassedSinceEnabled = Time.timeSinceLevelLoad - _activateTime;

            // This runs before the busy check, so releases during the delay play no refusal sound.
            if(timePassedSinceEnabled < _clickableDelay) {
                return;
            }

            if(busy || !IsClickAllowed()) {
                Manager<SoundLibManager>.script.Play("clickNo", -1f, true, 1f);
                return;
            }

            if(Manager<OverlayManager>.script.HasVisibleOverlayOfType(Manager<StaticsManager>.script.coveringOverlays)) {
                return;
            }

            // For example, layer "UI" selects the camera named "CameraUI", and layer "Default"
            // selects "CameraMain".
            string layerName = "Camera" + LayerMask.LayerToName(this._hit.gameObject.layer);
            if(layerName == "CameraDefault") {
                layerName = "CameraMain";
            }

            Camera camera = CameraUtils.FindCameraByName(layerName);
            Vector2 wp = camera.ScreenToWorldPoint(Input.mousePosition);

            if(_hit.OverlapPoint(wp)) {
                Manager<AnalyticsManager>.script.TrackEvent("button:" + trackingId);

                if(onClick != null) {
                    onClick();
                }

                OnClick();
            }
        }
    }

    private bool IsClickAllowed() {
        for(int i = 0, l = this._buttonsThatDisablesThisButton.Count; i < l; i++) {
            if(this._buttonsThatDisablesThisButton[i].IsBusy()) {
                return false;
            }
        }

        return true;
    }

    public bool IsBusy() {
        return this.busy;
    }

    protected virtual void OnClick() {
        // The base action sets busy and clears it within the same call.
        this.busy = true;

        this.ClickActionDone();
    }

    protected void ClickActionDone() {
        this.busy = false;
    }

}
