/*
 * On Start, registers the serialized CrossPromoUi as the static instance, and Get returns it.
 */
using UnityEngine;

public class CrossPromoStaticAssigner : MonoBehaviour
{
    [SerializeField]
    private CrossPromoUi _assignee;

    private void Start()
    {
        CrossPromoUi.SetInstance( _assignee );
    }

    public CrossPromoUi Get()
    {
        return _assignee;
    }
}
