/*
 * Base class for the game's scripts that exposes each shared manager or UI component as a
 * protected property. Every getter asks CachedComponent<T>.Instance(this) for its component on
 * each read, so subclasses such as VisualElementScript and BrowserScript reach the managers
 * through these properties and not through their own lookups.
 */
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Subclasses inherit the properties below; what each returns depends entirely on
    /// CachedComponent&lt;T&gt;.Instance, which receives this component as its argument.
    /// </summary>
    public class GameBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Each access calls Instance again and stores nothing in this class, so a caller that
        /// holds on to the returned reference keeps the object from that call.
        /// </summary>
        protected GameManager _gameManager
        {
            get {
                return CachedComponent<GameManager>.Instance(this);
            }
        }
        protected InkManager _inkManager
        {
            get {
                return CachedComponent<InkManager>.Instance(this);
            }
        }
        protected InventoryManager _inventoryManager
        {
            get {
                return CachedComponent<InventoryManager>.Instance(this);
            }
        }
        protected CharacterManager _characterManager
        {
            get {
                return CachedComponent<CharacterManager>.Instance(this);
            }
        }
        protected UIManager _uiManager
        {
            get {
                return CachedComponent<UIManager>.Instance(this);
            }
        }
        protected SubsceneManager _subsceneManager
        {
            get {
                return CachedComponent<SubsceneManager>.Instance(this);
            }
        }
        protected TextManager _textManager
        {
            get {
                return CachedComponent<TextManager>.Instance(this);
            }
        }
        protected TextUI _textUI
        {
            get {
                return CachedComponent<TextUI>.Instance(this);
            }
        }
        protected ClickOverlay _clickOverlay
        {
            get {
                return CachedComponent<ClickOverlay>.Instance(this);
            }
        }
        protected PhoneScript _phone
        {
            get {
                return CachedComponent<PhoneScript>.Instance(this);
            }
        }
        protected AudioManager _audioManager
        {
            get {
                return CachedComponent<AudioManager>.Instance(this);
            }
        }
    }
}
