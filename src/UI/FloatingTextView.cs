/*
 * Sets its text and optional icon once in Configure; each frame Update then moves it up by
 * _riseSpeed units a second and adds the frame time to _age, and when _age reaches _lifetime it
 * destroys its own object. With the defaults it rises 1.5 units over 1.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>
    /// A floating text ("FloatingText", "FloatingTextPurchased"): shows its text and icon, rises
    /// for a moment and removes itself.
    /// </summary>
    public class FloatingTextView : MonoBehaviour
    {
        [SerializeField]
        private FontController _label;
        [SerializeField]
        private Image _icon;
        [SerializeField]
        private float _riseSpeed = 1f;
        [SerializeField]
        private float _lifetime = 1.5f;

        private float _age;

        public void Configure(Vector3 position, string text, string icon)
        {
            transform.position = position;
            _label.text = text;
            // An empty or null icon name hides the icon and clears its sprite.
            _icon.gameObject.SetActive(!string.IsNullOrEmpty(icon));
            _icon.AsyncLoadSprite(icon);
        }

        private void Update()
        {
            transform.position += Vector3.up * (_riseSpeed * Time.deltaTime);
            _age += Time.deltaTime;
            if (_age >= _lifetime)
            {
                Destroy(gameObject);
            }
        }
    }
}
