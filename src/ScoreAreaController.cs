/*
 * Drives a score panel whose parent transform moves between its starting position and one 2.8
 * units lower, either dragged by the pointer or sent there by ShowScores and HideScores. When the
 * button is released after a drag, the panel snaps to whichever end is nearer, and Update animates
 * it there over a short timer while rotating the arrow to match. While the panel is down, the
 * background and close button show and the game is paused through UIController.PauseForScore.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScoreAreaController : MonoBehaviour, IPointerDownHandler, IDragHandler
{
	public Image Background;
	public Image ArrowImage;
	public GameObject CloseButton;

	/// <summary>
	/// World units of vertical movement per screen pixel of drag; a 100 pixel drag moves the panel
	/// 3 units.
	/// </summary>
	internal readonly float MoveDelta = 0.03f;
	/// <summary>
	/// How far past either end a drag may push the panel before it is clamped.
	/// </summary>
	internal readonly float MaxOffset = 0.15f;

	private float _dragStartPoint;
	private bool _dragging;
	private Vector3 _downPosition;
	private Vector3 _upPosition;
	private Transform _moveObject;
	private Vector3 _targetPosition;
	private bool _pulledDown;
	private float _timer;

	private bool _resetAfterClose;

	void Start()
	{
		_moveObject = transform.parent;
		_upPosition = _moveObject.position;
		_downPosition = _upPosition;
		// The raised position is captured at Start, so the parent must be in its raised place when
		// this runs.
		_downPosition.y -= 2.8f;
	}

	void Update()
	{
		if (_dragging && Input.GetMouseButtonUp(0))
		{
			// Nearer-end test: with up at y 0 and down at y -2.8, a release at -1.6 is 1.2 from
			// down and 1.6 from up, so the panel snaps down.
			if(Mathf.Abs(_moveObject.position.y - _downPosition.y) < Mathf.Abs(_moveObject.position.y - _upPosition.y))
			{
				_targetPosition = _downPosition;
				_pulledDown = true;
			}
			else
			{
				_targetPosition = _upPosition;
				_pulledDown = false;
			}



			Background.enabled = _pulledDown;
			CloseButton.SetActive(_pulledDown);
			UIController.Instance.PauseForScore(_pulledDown);

			_timer = 1f;
			_dragging = false;
			return;
		}
		
		if (_timer > 0)
		{
			// The timer falls from 1 to 0 in about 0.1 s. Lerp uses 1 - _timer as the fraction
			// from the current position, so the motion eases and lands on the target once the
			// fraction clamps at 1.
			_timer -= Time.deltaTime * 10f;
			_moveObject.position = Vector3.Lerp(_moveObject.position, _targetPosition, 1f - _timer);
			ArrowImage.rectTransform.rotation = Quaternion.Lerp(ArrowImage.rectTransform.rotation, _targetPosition == _upPosition ? Quaternion.identity : Quaternion.Euler( Vector3.forward * 180), 1f - _timer);

			// The close button is hidden only after the raising animation finishes.
			if (!_pulledDown && _timer <= 0 && CloseButton.activeSelf)
				CloseButton.SetActive(false);
		}
	}

    public void ShowScores(bool makeReset)
    {
		// When makeReset is true, the next HideScores clears ScoreManager once.
		_resetAfterClose = makeReset;

        _targetPosition = _downPosition;
        _pulledDown = true;

        Background.enabled = true;
        _timer = 1f;
        CloseButton.SetActive(true);
        UIController.Instance.PauseForScore(true);
    }

    public void HideScores()
    {
        _targetPosition = _upPosition;
        Background.enabled = false;
        _pulledDown = false;
        _timer = 1f;
		if (_resetAfterClose)
		{
			_resetAfterClose = false;
			ScoreManager.Instance.Clear();
		}
		UIController.Instance.PauseForScore(false);
    }

	public void OnDrag(PointerEventData eventData)
	{
		_dragging = true;

		// The drag offset is measured from the resting end the panel was at, not from its current
		// position.
		var testPos = _pulledDown ? _downPosition : _upPosition;
		testPos.y += (eventData.position.y - _dragStartPoint) * MoveDelta;

		if (testPos.y > _upPosition.y + MaxOffset)
			testPos.y = _upPosition.y + MaxOffset;
		else if (testPos.y < _downPosition.y - MaxOffset)
			testPos.y = _downPosition.y - MaxOffset;

		_moveObject.position = testPos;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		_dragStartPoint = eventData.position.y;
	}
}
