/*
 * Holds the user interface text in Chinese as static read-only strings in two nested classes.
 * UIDescriptions has longer help text for each editable field of definitions and locations.
 * UINames has labels for menus, group boxes, fields, tabs, tree context menu entries and messages.
 */
using System;

namespace QPIncidents
{
    /// <summary>
    /// holds resources for the user interface. Hard Coded in Chinese.
    /// Non localizeable!
    /// </summary>
    class R_zh_CN
    {
        /// <summary>
        /// holds UI descriptions 
        /// </summary>
        [Serializable]
            public class UIDescriptions
        {
            /// <summary>
            /// The type number is what definition lines and fixed and random incident lines in the
            /// saved file refer to.
            /// </summary>
            public static readonly String IncidentType = @"表示事件编号的唯一正整数。";
            public static readonly String IncidentName = @"用户自定义的事件名称。";
            /// <summary>
            /// The text asks for "#" plus 8 hex digits, two each for A, R, G and B; the loader
            /// stores the colour word unchanged in ColorStr.
            /// </summary>
            public static readonly String IncidentColorStr = @"定义用于显示事件的颜色。一个有效的颜色字符串以""#""开头，后跟8位十六进制数，每两位十六进制数分别表示该颜色值的A、R、G、B值。例如颜色字符串 ""#00FE804B""表示该颜色的A、 R、 G、 B值分别为十六进制的00，FE，80，4B。";
            /// <summary>
            /// The example "00:10:30" is given as 0 hours, 10 minutes and 30 seconds of waiting.
            /// </summary>
            public static readonly String WaitTime = @"定义事件平均等待时间。例如 ""00:10:30""表示事件持续事件为0小时10分钟30秒，在此期间经过事件发生地点的车辆将停车等待。";
            public static readonly String WaitTimeDeviation = @"定义平均等待时间的标准方差。";
            public static readonly String InLane = @"定义事件发生的默认车道编号。";
            public static readonly String StartEndTime = @"每一个事件可以定义（可选的）开始时间和结束时间,。 如果一个随机事件路段使用了该事件，那么该事件只会在开始和结束时间之间发生。如果一个固定事件的发生时间处在开始和结束时间之外，则该固定事件不会发生。";
            /// <summary>
            /// The example puts zones 3, 7 and 11 in sector 1 and zones 5, 6 and 9 in sector 2,
            /// then enters 1 and 2 as the from and to sectors.
            /// </summary>
            public static readonly String FromToSector = @"每一个事件可以根据（可选的）起始区域和到达区域过滤车辆。区域(sector)用于组织小区(zone)，例如，如果只将事件应用于从小区3，7和11到小区5，6和9的车辆，创建区域1包含小区3，7和11，创建区域2包含小区5，6和9，然后在""起始区域""和""到达区域""分别输入1和2。";
            public static readonly String Restriction = @"每一个事件可以根据（可选的）车辆类型过滤车辆，该过滤条件由约束编号（restriction）指定。 例如，要将事件仅应用于类型3，4和7的车辆，创建一个约束仅允许这三类车辆，然后将该约束编号填入""车辆类型限制""输入框。";
            /// <summary>
            /// A passing speed of 0 is described as modelling a car park.
            /// </summary>
            public static readonly String PassingSpeed = @"定义事件发生处车辆的经过速度，可以为非负的任意整数值。对于普通的汽车追尾事故，建议设为10mph或更低；对于火灾、化学品泄漏等严重事故，建议设为10kph或更低；如果要模拟停车场，请将该值设为0。其他情况请根据实际做相应调整。";
            public static readonly String OpposingSpeed = @"定义事件发生处车辆的反向经过速度，可以为非负的任意整数值。对于汽车追尾等轻微事故，无隔离带的情况，建议设为20mph或更低，有隔离带的情况，对向车速不受影响，可不设置；对于火灾、化学品泄漏等严重事故，建议设为10mph或更低，如果有必要，请关闭路段。其他情况请根据实际做相应调整。";
            /// <summary>
            /// Link names take the form of two node numbers joined by a colon, like the "1:2"
            /// default of QPIncidentLocation.
            /// </summary>
            public static readonly String LinkName = @"指定事件发生的路段名。Q-Paramics中的路段名以""node_index:node_index""的方式命名，如""2:3""表示起始节点为2、终止节点为3的路段。";
            public static readonly String FixedDistance = @"指定事件发生位置距离路段上游的距离。";
            /// <summary>
            /// Static initializers run in textual order, so this must stay below IncidentType;
            /// placed above it, this field would read null.
            /// </summary>
            public static readonly String FixedIncidentType = IncidentType;
            /// <summary>
            /// A lane given here overrides the definition's default; with neither, a lane is drawn
            /// at random each time.
            /// </summary>
            public static readonly String FixedLane = @"固定事件除了发生时间和距离外，还可以指定一个（可选的）车道编号。如果指定，它将覆盖事件定义中的默认的车道编号。 如果在此处和事件定义时都没有指定车道编号，那么每次事件发生时将会随机生成一个车道编号。";
            public static readonly String FixedTime = @"事件发生的确切事件。";
            public static readonly String RandomPercentage = @"如果指定该属性，那么该路段是一个随机事件路段。该属性表示指定类型事件发生的概率。可以为多个事件定义不同的发生概率。";
            public static readonly String RandomIncidentType = IncidentType;
            public static readonly String RandomVehicleProb = @"经过事件发生区域的车辆受该事件影响的概率。";
        }

        [Serializable]
            public class UINames
        {
            /// <summary>
            /// Labels for the file menu and its new, open, save, save as and exit entries.
            /// </summary>
            public static readonly String FileMenu = "文件";

            public static readonly String FileMenuNew = "新建";

            public static readonly String FileMenuOpen = "打开";

            public static readonly String FileMenuSave = "保存";

            public static readonly String FileMenuSaveAs = "另存为";

            public static readonly String FileMenuExit = "退出";

            /// <summary>
            /// Field labels for the definition group, one for each definition property the loader
            /// reads.
            /// </summary>
            public static readonly String GroupBoxDef = "事件定义";
            public static readonly String DefIndex = "编号";
            public static readonly String DefName = "名称";
            public static readonly String DefColor = "颜色";
            public static readonly String DefWaitTime = "等待时间";
            public static readonly String DefWaitTimeDev = "等待时间方差";
            public static readonly String DefInLane = "发生车道";
            public static readonly String DefPassingSpeed = "经过速度";
            public static readonly String DefOpposingSpeed = "反向经过速度";
            public static readonly String DefStartTime = "开始时间";
            public static readonly String DefEndTime = "结束时间";
            public static readonly String DefFromSector = "起始区域";
            public static readonly String DefToSector = "到达区域";
            public static readonly String DefRestriction = "车辆类型限制";

            /// <summary>
            /// Labels for the location group and its fixed and random parts.
            /// </summary>
            public static readonly String GroupBoxLocation = "事件地点";
            public static readonly String LocLinkName = "路段名";
            public static readonly String LocGroupBoxFixed = "固定";
            public static readonly String LocFixedTime = "时间";
            public static readonly String LocFixedDistance = "距离";
            public static readonly String LocFixedIncidentType = "事件编号";
            public static readonly String LocFixedLane = "车道";
            public static readonly String LocGroupBoxRandom = "随机地点";
            public static readonly String LocRandomProb = "发生概率";
            public static readonly String LocRandomIncidentType = "事件编号";

            public static readonly String tabDefinitions = "事件定义";
            public static readonly String tabLocations = "事件地点";

            /// <summary>
            /// Context menu entries for adding and removing definitions, locations, fixed
            /// occurrences and random occurrences.
            /// </summary>
            public static readonly String tvCtmAddDef = "添加定义";
            public static readonly String tvCtmRemoveDef = "移除定义";
            public static readonly String tvCtmAddLoc = "添加地点";
            public static readonly String tvCtmRemoveLoc = "移除地点";
            public static readonly String tvCtmAddFixed = "添加固定发生";
            public static readonly String tvCtmRemoveFixed = "移除固定发生";
            public static readonly String tvCtmAddRandom = "添加随机发生";
            public static readonly String tvCtmRemoveRandom = "移除随机发生";

            /// <summary>
            /// The invalid-value text ends in a colon as a lead-in; the other two cover a failed
            /// save and an unreadable incident file, the cases where SaveToFile and LoadFromFile
            /// return false.
            /// </summary>
            public static readonly String MsgInvalidValue = "输入值无效：";
            public static readonly String MsgSaveFailed = "保存文件失败。";
            public static readonly String MsgOpenFailed = "无法读取该事件文件。";

        }
    }
}
