// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the Office enums used by the add-in, with Office's values.
namespace NetOffice.OfficeApi.Enums
{
    public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }

    public enum MsoButtonState { msoButtonUp = 0, msoButtonDown = -1 }

    public enum MsoCTPDockPosition { msoCTPDockPositionLeft = 0, msoCTPDockPositionTop = 1, msoCTPDockPositionRight = 2, msoCTPDockPositionBottom = 3, msoCTPDockPositionFloating = 4 }

    public enum MsoTriState { msoFalse = 0, msoTrue = -1, msoCTrue = 1 }

    public enum MsoZOrderCmd { msoBringToFront = 0, msoSendToBack = 1, msoBringForward = 2, msoSendBackward = 3 }

    public enum MsoShapeType { msoChart = 3, msoGroup = 6, msoLine = 9, msoPicture = 13 }

    public enum MsoShadowStyle { msoShadowStyleInnerShadow = 1, msoShadowStyleOuterShadow = 2 }
}

namespace NetOffice.OfficeApi.Enums
{
    public enum MsoCustomXMLNodeType { msoCustomXMLNodeElement = 1, msoCustomXMLNodeAttribute = 2, msoCustomXMLNodeText = 3, msoCustomXMLNodeCData = 4, msoCustomXMLNodeProcessingInstruction = 5, msoCustomXMLNodeComment = 6, msoCustomXMLNodeDocument = 9 }
}
