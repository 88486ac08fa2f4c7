// Stand-in for the billing service, not the service: nothing is sold; the game only finds it.
using UnityEngine;

public class HandlerPurchase : MonoBehaviour
{
}
