#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414

#pragma warning disable 168
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612
