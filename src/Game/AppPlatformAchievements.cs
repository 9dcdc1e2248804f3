/*
 * Holds the achievement configuration loaded as a protobuf message: four maps from a threshold
 * count to a platform achievement id, for levels, expansions, discovered recipes and open grocers.
 * Each property unwraps one IntToStringDictionaryMessage, and the achievement listeners iterate
 * the result.
 */
using UnityEngine;
using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using System.Collections.Generic;

namespace Belsavel.Game
{
public class AppPlatformAchievements : GameContextModel<AppPlatformAchievementsMessage, AppPlatformAchievements>
{
    /// <summary>
    /// Returns null, not an empty map, when the message field is absent; the other three properties
    /// behave the same way.
    /// </summary>
    public Dictionary<int, string> LevelAchievementIds 
    { 
        get 
        { 
            return Data.levelAchievementIds == null ? null : Data.levelAchievementIds.data;
        }
    }
    
    public Dictionary<int, string> ExpansionAchievementIds
    { 
        get 
        { 
            return Data.expansionAchievementIds == null ? null : Data.expansionAchievementIds.data;
        }
    }
    
    public Dictionary<int, string> DiscoverRecipesAchievementIds 
    { 
        get 
        { 
            return Data.discoverRecipesAchievementIds == null ? null : Data.discoverRecipesAchievementIds.data;
        }
    }
    
    public Dictionary<int, string> GrocerOpenAchievementIds
    { 
        get 
        { 
            return Data.grocerOpenAchievementIds == null ? null : Data.grocerOpenAchievementIds.data;
        }
    }
}

[ProtoContract]
[System.Serializable]
public class AppPlatformAchievementsMessage : ProtobufMessage
{
    /// <summary>
    /// These numbers are protobuf field tags; renumbering them makes previously serialized data
    /// land in different fields.
    /// </summary>
    [ProtoMember(1)]
    public IntToStringDictionaryMessage levelAchievementIds;
    
    [ProtoMember(2)]
    public IntToStringDictionaryMessage expansionAchievementIds;
    
    [ProtoMember(3)]
    public IntToStringDictionaryMessage discoverRecipesAchievementIds;
    
    [ProtoMember(4)]
    public IntToStringDictionaryMessage grocerOpenAchievementIds;
}
}
