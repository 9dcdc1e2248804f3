/*
 * Coin package record that both protobuf and Unity serialize: a base package plus a prefab name
 * and a reward multiplier, loadable by id through the coin package list singleton.
 */
using Belsavel.Core.Protobuf;
using Belsavel.CurrencyShop;
using ProtoBuf;
using UnityEngine;

namespace Belsavel.Game
{
    [ProtoContract, System.Serializable]
    public class AppCoinPackageMessage : ProtobufMessage, ICoinPackageMessage
    {
        /// <summary>
        /// Protobuf field numbers identify fields on the wire, so changing 4, 2 or 3 breaks reading
        /// data that was already serialized.
        /// </summary>
        [ProtoMember(4, Name = "basePackage"), SerializeField]
        CoinPackageMessage _basePackage;

        [ProtoMember(2, Name = "prefabName"), SerializeField]
        string _prefabName;
        [ProtoMember(3, Name = "multiplier"), SerializeField]
        double _multiplier;

        public AppCoinPackageMessage()
        {
        }

        public static AppCoinPackageMessage LoadById(int itemId)
        {
            return AppCoinPackageList.Instance.LoadById(itemId);
        }

        public CoinPackageMessage BaseCoinPackage
        {
            get { return _basePackage; }
        }

        public string PrefabName
        {
            get { return _prefabName; }
        }

        public double Multiplier
        {
            get { return _multiplier; }
        }
    }
}
