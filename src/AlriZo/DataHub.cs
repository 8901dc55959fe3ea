/*
 * Exposes a single MetaNode field for other components to set and read; there is no logic.
 */
using CalreRexFramework;
using UnityEngine.UI;
using UnityEngine;
namespace AlriZo
{
    public class DataHub : BaseHub
    {
        public MetaNode curOnMetaUnit;
    }
}
