/*
 * An empty BaseHub subclass; all its behaviour comes from the base class.
 */
using CalreRexFramework;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine;
namespace AlriZo
{
    public class NetworkHub : BaseHub
    {

    }
}
