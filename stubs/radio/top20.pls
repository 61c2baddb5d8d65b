[playlist]
NumberOfEntries=4
File3=http://radio.example/tracks/3.mp3
Title3=Harbour Lights - Slow Tide
Length3=245
File1=http://radio.example/tracks/1.mp3
Title1=Mira Vale - Northern Line
Length1=198
Title2=The Long Set - Live at the Pier
File2=http://radio.example/tracks/2.mp3
Length2=3725
file4=http://radio.example/tracks/4.mp3
title4=Oskar Lind - Paper Boats
length4=61
Version=2
