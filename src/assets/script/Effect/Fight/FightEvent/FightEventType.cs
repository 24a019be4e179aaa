/*
 * Enumerates fight event kinds stored as bytes. FET_NONE is 0, and the other members are numbered
 * 1 through 23 in declaration order.
 */
namespace Assets.Script.Effect.Fight.FightEvent
{
    /// <summary>
    /// The values are implicit, so inserting or reordering a member renumbers every member after it
    /// and changes any byte already stored or compared.
    /// </summary>
    public enum FightEventType : byte
    {
        FET_NONE,
        FET_PREFIGHT_RELATION_ACTIVED,  
        FET_PREFIGHT_HALO_ACTIVED,       
        FET_FIGHTING_SECRET_ACTIVED,    
        FET_FIGHTING_ATTACK_NORMAL,
        FET_FIGHTING_ATTACK_SKILL,
        FET_FIGHTING_ATTACK_SP100,       
        FET_FIGHTING_SKILL,
        FET_FIGHTING_BUF,
        FET_FIGHTING_MANY_BUF,
        FET_FIGHTING_CHARACTER_ENTER,   
        FET_FIGHTING_CHARACTER_LEAVE,   
        FET_FIGHTING_CHARACTER_DIE,     
        FET_FIGHTING_FINISH,           
        FET_FIGHT_SKILL_EFFECT,
        FET_FIGHTING_ONE_BEGIN,          
        FET_FIGHTING_ONE_END,  
        FET_FIGHTING_DROPITEM,      
        FET_FIGHTING_CHEIF,           
        FET_FIGHTING_ALLREWARD,        
        FET_FIGHTING_ALLSTART,      
        FET_FIGHTING_WARCARD,        
        FET_PREFIGHT_CARD_ATTRIB,    
        FET_PREFIGHT_SPEED_GO,      
    }
}
