// A role: server id, name, sex (0 female, 1 male) and the item worn in each slot (null = none).
public class UserRole
{
	public string Id;
	public string Name;
	public byte Sex;

	public IItem FaceItem;
	public IItem HairItem;
	public IItem EyebrowItem;
	public IItem EyeItem;
	public IItem NoseItem;
	public IItem MouthItem;
	public IItem FeaturesItem;
	public IItem GlassesItem;
	public IItem UpperClothesItem;
	public IItem LowerClothesItem;
	public IItem ShoesItem;
	public IItem SkinColorItem;
}
