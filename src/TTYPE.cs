// The platform of a login, posted as its number: device (qc; the server answers GUEST for it) or
// a social platform, named as in ShareSDK's PlatformType.
public enum TTYPE
{
	GUEST = 0,
	qc = 1,
	QZone = 2,
	WeChat = 3,
	SinaWeibo = 4,
}
