// Stand-in for Unity's UI Selectable: interactable flag and state colours.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool interactableValue = true;
        [SerializeField] private ColorBlock colorBlock;

        public bool interactable
        {
            get => interactableValue;
            set => interactableValue = value;
        }

        // A struct: callers get a copy and write it back.
        public ColorBlock colors
        {
            get => colorBlock;
            set => colorBlock = value;
        }

        protected bool IsActive()
        {
            return isActiveAndEnabled;
        }

        protected bool IsInteractable()
        {
            return interactableValue;
        }
    }
}
