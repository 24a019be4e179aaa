/*
 * Lists the GMType kinds, numbered from 0 in declaration order.
 */
using UnityEngine;

internal enum GMType
{
	card,
	pos,
	sk,
	ft,
	money,
	exp,
	daytime,
	item,
	task,
	jg,
	mail,
	soul,
	fpt,
	role,
	school,
	cqy,
	tfd,
	gp,
	gold,
	wxd,
	table,
	broadcast,
	ywd
}
