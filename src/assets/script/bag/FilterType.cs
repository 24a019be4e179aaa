/*
 * Names filter conditions with distinct power-of-two values, so each uses its own bit.
 */
namespace assets.script.bag {

    /// <summary>
    /// 特选条件类型
    /// </summary>
    public enum FilterType {
        FilterType_AppointId = 1,
        FilterType_AppointExcelId = 4,
        FilterType_DisLineUp = 8,
        FilterType_LineUp = 16
    }
}
