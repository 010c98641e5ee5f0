/*
 * Declares STATUS, the phases of a scene flow. Per its comments these are waiting, camera move,
 * venue build, two pre-animation steps, the fireworks, and two post-fireworks steps.
 */
using UnityEngine;

[System.Serializable]
internal enum STATUS
{
    DRAW,       //!< 待機中状態
    CAMERAMOVE, //!< 映像移動中                                          
    MAKETOWN,   //!< 会場作成中
    ANIME_BEF,		//!< アニメ準備中（移動中）                             		
    ANIME_BEF2,		//!< アニメ準備中（風船膨らみ中）                          		
    ANIME,			//!< 打ち上げ花火アニメ中                                      
    ANIME_AFT,		//!< 打ち上げ花火完了（下げ中）                    		
    ANIME_AFT2	//!< 打ち上げ花火完了（花火残り中）                 		

}
